/*
 * Turns an arrow UI element placed at the mouse cursor so it points at a target. The target is
 * either a world Transform, projected through the main camera, or a RectTransform, whose
 * anchoredPosition is scaled by Screen.width / 1280. Start deactivates the object and fetches the
 * tool panel through LuaFramework.Util.CallMethod; StartWork and StartPointToUI activate it,
 * StopWork and HideArrow deactivate it, and LateUpdate aims it while showArrow is set.
 */
using UnityEngine;

// 工具之类的箭头 鼠标方向对准世界坐标系下某点
public class UIToolArrow : MonoBehaviour
{
    static UIToolArrow instance;//单例
    public static UIToolArrow Instance
    {
        get
        {
            if (!instance)//如果没有找到 则在scene中找
            {
                instance = GameObject.FindObjectOfType<UIToolArrow>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        // Reading Instance here stores this component in the static cache.
        UIToolArrow tmp = UIToolArrow.Instance;//初始化
    }

    enum TransformType
    {
        Rect,//UI
        Normal//非UI
    }
    TransformType tt = TransformType.Normal;
    bool showArrow;//开始显示组件
    Transform target;//箭头指向对象
    Camera mainCamera;//主摄像机
    RectTransform uiPanelSave;//组装工具放置区域
    float scaleFactor;//此处用的屏幕宽高 计算有误
    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main;
        UIToolArrow.Instance.showArrow = false;
        gameObject.SetActive(false);
        uiPanelSave = LuaFramework.Util.CallMethod("ToolsCtrl", "GetSeparationPanel")[0] as RectTransform;
        // For example, a 1920-pixel-wide screen gives 1.5, so anchoredPosition (200, 100) is aimed
        // at as (300, 150).
        scaleFactor = Screen.width / 1280.0f;//以width为准
    }

    //外面开始调用
    public void StartWork(Transform tar)
    {
        if (tar != null)
        {
            // A RectTransform target is aimed at through its anchored position.
            tt = tar.GetComponent<RectTransform>() != null ? TransformType.Rect : TransformType.Normal;
            target = tar;
            showArrow = true;
            gameObject.SetActive(showArrow);
        }
    }

    public void StopWork()
    {
        target = null;
        showArrow = false;
        gameObject.SetActive(showArrow);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (showArrow)
        {
            Vector3 targetPosition;//指向点的位置
            //将旋转中心始终锚点设置在鼠标上
            //计算箭头旋转角度
            if (tt == TransformType.Normal)
                targetPosition = mainCamera.WorldToScreenPoint(target.position);
            else
                targetPosition = ((RectTransform)target).anchoredPosition * scaleFactor;

            Vector3 dir = targetPosition - Input.mousePosition;        //人物朝向
            float Angle = Vector2.Angle(Vector2.right, dir);        //旋转的角度
            // The angle is signed, -180 to 180: a target up-left of the cursor gives 135,
            // down-left gives -135.
            if (Vector2.Dot(Vector2.up, dir) < 0)
                Angle = -Angle;
            transform.position = Input.mousePosition;
            transform.localEulerAngles = new Vector3(0, 0, Angle);
        }
    }

    public void StartPointToUI()
    {
        target = uiPanelSave;
        showArrow = true;
        tt = TransformType.Rect;
        gameObject.SetActive(showArrow);
    }

    internal void HideArrow()
    {
        showArrow = false;
        gameObject.SetActive(showArrow);
    }
}
