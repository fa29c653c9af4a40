/*
 * Snaps a horizontal ScrollRect to one of three fixed normalized positions after each drag. While
 * no drag is active, LateUpdate eases the scroll toward targetHorizontal. OnBeginDrag pauses that
 * easing and measures the page spacing. OnEndDrag moves to the neighbouring page when the drag
 * went far enough, sets the new target and turns on the matching toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FirstPageView : MonoBehaviour,IBeginDragHandler,IEndDragHandler
{
    ScrollRect rect;
    [SerializeField]
    RectTransform toggleList;
    /// <summary>
    /// Normalized horizontal position of each page; the array length sets the index range and how
    /// many toggles are needed.
    /// </summary>
    float[] page = new float[] { 0.0f, 0.5f ,1f};
    [SerializeField]
    float targetHorizontal;//目标
    [SerializeField]
    float smooth = 4f;//速率
    int currentIndex;
    float elementDistance;//元素之间的距离
    bool isDrag;//是否是拖拽

    int CurrentIndex
    {
        get
        {
            return currentIndex;
        }
        // Clamps to 0..page.Length-1, so with three pages a set of 3 stores 2 and a set of -1
        // stores 0.
        set
        {
            currentIndex = value;
            if (value<0)
            {
                currentIndex = 0;
            }
            if (value>page.Length-1)
            {
                currentIndex = page.Length - 1;
            }
        }
    }
    void Start () {
        rect = transform.GetComponent<ScrollRect>();

    }
	// Update is called once per frame
	void LateUpdate () {
        if (!isDrag)
        {
            // Lerping by deltaTime*smooth covers a fraction of the remaining gap each frame, so
            // the motion slows as it nears the target.
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targetHorizontal, Time.deltaTime * smooth);
        }
    }

    /// <summary>
    /// 开始拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;

        if (page.Length>1)
            elementDistance = page[1] - page[0];
        else
            elementDistance = 0;
    }

    /// <summary>
    /// 结束拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;//拖拽结束
        float offset = rect.horizontalNormalizedPosition - page[CurrentIndex];//拖拽后的值与当前的值的偏差
        // The threshold is a fifth of the spacing, 0.5/5 = 0.1: from page 0, a position of 0.15
        // gives an offset above 0.1 and moves to page 1 (target 0.5), while 0.08 stays on page 0.
        float dis = elementDistance/5;//拖拽距离

        int index = 0;
        if (offset < -dis)//向左拖拽
        {
            CurrentIndex --;
        }
        if (offset > dis)
        {
            CurrentIndex ++;
        }
        index = CurrentIndex;
   
        targetHorizontal = page[index];

        SetToggle(index);
    }

    private void SetToggle(int index)
    {
        // Toggles are matched by sibling order, so toggleList needs a child with a Toggle for
        // every page index.
        var tg = toggleList.GetChild(index).GetComponent<Toggle>();//将对应的标志开关设成打开状态
        tg.isOn = true;
    }
}
