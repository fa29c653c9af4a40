/*
 * Turns single-touch input into click, drag and release events and routes them to the current
 * ControllerBase through a ControlMode state machine. LateUpdate polls the touch and raycasts on
 * Began to find the object under the finger, then raises OnClick, OnClickDown or OnClickUp. Start
 * subscribes ClickFunc, ClickDownFunc and ClickUpFunc to these events: they get controllers from
 * ProcessManager, move the held part at its screen depth and end the grab on release. The public
 * mode setters choose which handling applies, and the Obsolete methods contain the same logic
 * inline for mouse and touch.
 */
using System;
using LuaFramework;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 操作器
/// </summary>
public class TargetControl : MonoBehaviour
{
    /// <summary>
    /// Start sets Idle. The Drag and Error values are entered and left only by the input handlers.
    /// </summary>
    private ControlMode controlMode;
    private static TargetControl instance;

    /// <summary>
    /// Null when nothing is held. It is set by ClickFunc in separation modes or by
    /// InstallationMode, and cleared on release after ControllEnd.
    /// </summary>
    private ControllerBase controlled; // 正在操作的目标与数据

    private Camera mainCam
    {
        // Raycasts and depth conversions use the camera exposed by AroundCameraMobile.Instance,
        // not Camera.main.
        get { return AroundCameraMobile.Instance.GameCamera; }
    }

    private ProcessManager m_ProcessManager
    {
        get { return ProcessManager.Instance; }
    }

    private AroundCameraMobile m_Camera
    {
        get { return AroundCameraMobile.Instance; }
    }

    private event Action<Transform> OnClickHandler;
    private event Action<Vector3,Vector3> OnClickDownHandler;
    private event Action OnClickUpHandler;

    private void Awake()
    {
        //保证有实例先被创建
        var obj = Instance;
    }

    private void Start()
    {
        controlMode = ControlMode.Idle;
        

        // The handlers are wired once here. Each event's add accessor drops an earlier copy of the
        // same handler before adding.
        OnClick += ClickFunc;
        OnClickDown += ClickDownFunc;
        OnClickUp += ClickUpFunc;
    }

    private void LateUpdate()
    {
        // Input is read in LateUpdate, after every Update of the frame, and only from touches.
        CheckTouchInputEvent();
    }

    /// <summary>
    /// 在Update方法里面调用，检查鼠标输入
    /// </summary>
    [Obsolete]
    private void CheckMouseInput()
    {
        // On press, a raycast from the cursor finds the hit object. In Idle its name goes to
        // GetBaseTarget, and in separation modes StartCurrentSep supplies the controller to drag.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            var ray = mainCam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                var hitTarget = hit.transform;

                if (object.ReferenceEquals(hitTarget, null))
                {
                    return;
                }
                
                switch (controlMode)
                {
                    case ControlMode.Idle:
                    {
                        m_ProcessManager.GetBaseTarget(hitTarget.name);
                        break;
                    }
                    case ControlMode.ChaiJie:
                    case ControlMode.ChaiJieLianXi:
                    {
                        var con = m_ProcessManager.StartCurrentSep(hitTarget.name);
                        controlled = con;
                        break;
                    }
                }
            }
        }

        if (Input.GetMouseButton(0))
        {
            if (controlled == null)
            {
                // Any axis movement while nothing is held counts as dragging. In practice
                // separation this shows a 2-second wrong tip unless the pointer is over UI, and
                // the mode becomes ChaiJieError.
                var dragging = Mathf.Abs(Input.GetAxis("Mouse X") + Input.GetAxis("Mouse Y")) > 0;
                if (dragging && controlMode == ControlMode.ChaiJieLianXi)
                {
                    if(EventSystem.current.IsPointerOverGameObject())
                        return;
                    UIToolFrame.Instance.StartWorkAutoStop("wrongTip", 
                        Input.mousePosition, 2f);
                    controlMode = ControlMode.ChaiJieError;
                }
                return;
            }
            
            if (controlled.CanControlled())
            {
                if (controlMode != ControlMode.AnZhuangDrag ||
                    controlMode != ControlMode.ChaiJieDrag)
                {
                    m_Camera.StopWorking();
                    if (controlMode == ControlMode.ChaiJie ||
                        controlMode == ControlMode.ChaiJieLianXi)
                    {
                        controlMode = ControlMode.ChaiJieDrag;
                    }

                    if (controlMode == ControlMode.AnZhuang)
                    {
                        controlMode = ControlMode.AnZhuangDrag;
                    }
                }
            }

            if (controlMode == ControlMode.AnZhuangDrag ||
                controlMode == ControlMode.ChaiJieDrag)
            {
                // The held part keeps its camera-space depth, as in ClickDownFunc.
                var depth = mainCam.WorldToScreenPoint(controlled.GetTarget().position).z;
                    controlled.GetTarget().position =
                        mainCam.ScreenToWorldPoint(new Vector3(
                            Input.mousePosition.x, Input.mousePosition.y, depth));

                controlled.OnDrag(Input.mousePosition);
            }

        }


        if (Input.GetMouseButtonUp(0))
        {
            // On release, camera control resumes. ChaiJieError falls back to ChaiJieLianXi when
            // nothing was held; otherwise ControllEnd runs and a drag mode returns to its base
            // mode.
            m_Camera.StartWorking();

            if (controlled == null)
            {
                if (controlMode == ControlMode.ChaiJieError)
                {
                    controlMode = ControlMode.ChaiJieLianXi;
                }
                return;
            }

            controlled.ControllEnd();
            controlled = null;

            if (controlMode == ControlMode.ChaiJieDrag)
            {
                controlMode = ControlMode.ChaiJie;
            }
            else if (controlMode == ControlMode.AnZhuangDrag)
            {
                controlMode = ControlMode.AnZhuang;
            }
        }
    }

    [Obsolete]
    private void CheckTouchInput()
    {
        // Only single-finger touches are handled. Frames with two or more fingers, or none, are
        // skipped.
        if(Input.touchCount != 1)
            return;
            
        var touch = Input.GetTouch(0);

        if (touch.phase == TouchPhase.Began)
        {
            RaycastHit hit;
            var ray = mainCam.ScreenPointToRay(touch.position);
            if (Physics.Raycast(ray, out hit))
            {
                var hitTarget = hit.transform;

                if (object.ReferenceEquals(hitTarget, null))
                {
                    return;
                }
                
                switch (controlMode)
                {
                    case ControlMode.Idle:
                    {
                        m_ProcessManager.GetBaseTarget(hitTarget.name);
                        break;
                    }
                    case ControlMode.ChaiJie:
                    case ControlMode.ChaiJieLianXi:
                    {
                        var con = m_ProcessManager.StartCurrentSep(hitTarget.name);
                        controlled = con;
                        break;
                    }
                }
            }
        }

        if (touch.phase == TouchPhase.Moved)
        {
            if (controlled == null)
            {
                // For touches, dragging means a nonzero deltaPosition in this frame.
                var dragging = touch.deltaPosition != Vector2.zero;
                if (dragging && controlMode == ControlMode.ChaiJieLianXi)
                {
                    // The finger id makes the UI check test this touch rather than the mouse
                    // pointer.
                    if(EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                        return;
                    UIToolFrame.Instance.StartWorkAutoStop("wrongTip", 
                        touch.position, 2f);
                    controlMode = ControlMode.ChaiJieError;
                }
                return;
            }
            
            if (controlled.CanControlled())
            {
                if (controlMode != ControlMode.AnZhuangDrag ||
                    controlMode != ControlMode.ChaiJieDrag)
                {
                    m_Camera.StopWorking();
                    if (controlMode == ControlMode.ChaiJie ||
                        controlMode == ControlMode.ChaiJieLianXi)
                    {
                        controlMode = ControlMode.ChaiJieDrag;
                    }

                    if (controlMode == ControlMode.AnZhuang)
                    {
                        controlMode = ControlMode.AnZhuangDrag;
                    }
                }
            }

            if (controlMode == ControlMode.AnZhuangDrag ||
                controlMode == ControlMode.ChaiJieDrag)
            {
                var depth = mainCam.WorldToScreenPoint(controlled.GetTarget().position).z;
                controlled.GetTarget().position =
                    mainCam.ScreenToWorldPoint(new Vector3(
                        touch.position.x, touch.position.y, depth));

                controlled.OnDrag(touch.position);
            }
        }

        if (touch.phase == TouchPhase.Ended)
        {
            m_Camera.StartWorking();

            if (controlled == null)
            {
                if (controlMode == ControlMode.ChaiJieError)
                {
                    controlMode = ControlMode.ChaiJieLianXi;
                }
                return;
            }

            controlled.ControllEnd();
            controlled = null;

            if (controlMode == ControlMode.ChaiJieDrag)
            {
                controlMode = ControlMode.ChaiJie;
            }
            else if (controlMode == ControlMode.AnZhuangDrag)
            {
                controlMode = ControlMode.AnZhuang;
            }
        }
    }

    private void CheckMouseInputEvent()
    {
        // Mouse version of CheckTouchInputEvent. A press raises OnClick with the hit transform,
        // holding the button raises OnClickDown with the cursor position and axis delta, and
        // release raises OnClickUp.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            var ray = mainCam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                var hitTarget = hit.transform;

                if (object.ReferenceEquals(hitTarget, null))
                {
                    return;
                }

                if (OnClickHandler != null)
                    OnClickHandler.Invoke(hitTarget);
            }
        }

        if (Input.GetMouseButton(0))
        {
            // The delta holds this frame's Mouse X and Mouse Y axis values. It is widened to a
            // Vector3 with z = 0 when passed on.
            var delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            if (OnClickDownHandler != null)
                OnClickDownHandler.Invoke(Input.mousePosition,delta);
        }


        if (Input.GetMouseButtonUp(0))
        {
            if (OnClickUpHandler != null)
                OnClickUpHandler.Invoke();
        }
    }

    private void CheckTouchInputEvent()
    {
        // Events are raised only for single-finger touches. With zero or several fingers nothing
        // is raised that frame.
        if(Input.touchCount != 1)
            return;
            
        var touch = Input.GetTouch(0);

        if (touch.phase == TouchPhase.Began)
        {
            RaycastHit hit;
            var ray = mainCam.ScreenPointToRay(touch.position);
            // OnClick is raised only when the ray hits a collider. A tap on empty space raises
            // nothing, so controlled keeps its value.
            if (Physics.Raycast(ray, out hit))
            {
                var hitTarget = hit.transform;

                if (object.ReferenceEquals(hitTarget, null))
                {
                    return;
                }

                if (OnClickHandler != null)
                    OnClickHandler.Invoke(hitTarget);
            }
        }

        if (touch.phase == TouchPhase.Moved)
        {
            if (OnClickDownHandler != null)
                OnClickDownHandler.Invoke(touch.position, touch.deltaPosition);
        }


        if (touch.phase == TouchPhase.Ended)
        {
            if (OnClickUpHandler != null)
                OnClickUpHandler.Invoke();
        }
    }

    public Vector2 GetCurrentInputPosition()
    {
        // Reads the first touch directly, so at least one touch must be active when this is
        // called.
        return Input.GetTouch(0).position;
    }

    public event Action<Transform> OnClick
    {
        add
        {
            // Removing before adding registers each handler at most once, so adding the same
            // delegate again has no further effect.
            OnClickHandler -= value;
            OnClickHandler += value;
        }
        remove
        {
            OnClickHandler -= value;
        }
    }

    public event Action<Vector3,Vector3> OnClickDown
    {
        add
        {
            OnClickDownHandler -= value;
            OnClickDownHandler += value;
        }
        remove
        {
            OnClickDownHandler -= value;
        }
    }

    public event Action OnClickUp
    {
        add
        {
            OnClickUpHandler -= value;
            OnClickUpHandler += value;
        }
        remove
        {
            OnClickUpHandler -= value;
        }
    }

    public static TargetControl Instance
    {
        get
        {
            if (!instance)
            {
                // The result is cached after the first successful lookup. If no TargetControl
                // exists it stays null and the search runs again on each access.
                instance = FindObjectOfType<TargetControl>();
            }
            return instance;
        }
    }

    private void ClickFunc(Transform tar)
    {
        // In Idle, the tapped object's name goes to GetBaseTarget. In ChaiJie or ChaiJieLianXi,
        // the result of StartCurrentSep becomes controlled. Other modes ignore the tap;
        // installation gets its controller from InstallationMode instead.
        switch (controlMode)
        {
            case ControlMode.Idle:
            {
                m_ProcessManager.GetBaseTarget(tar.name);
                break;
            }
            case ControlMode.ChaiJie:
            case ControlMode.ChaiJieLianXi:
            {
                var con = m_ProcessManager.StartCurrentSep(tar.name);
                controlled = con;
                break;
            }
        }
    }

    private void ClickDownFunc(Vector3 inputPos, Vector3 deltaPos)
    {
        // With nothing held, movement in practice separation counts as an error. Unless the finger
        // is over UI, a wrong tip shows at the finger for 2 seconds and the mode stays
        // ChaiJieError until release.
        if (controlled == null)
        {
            var dragging = deltaPos != Vector3.zero;
            if (dragging && controlMode == ControlMode.ChaiJieLianXi)
            {
                // This reads touch 0's finger id, so this path needs an active touch.
                if(EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    return;
                UIToolFrame.Instance.StartWorkAutoStop("wrongTip", 
                    inputPos, 2f);
                controlMode = ControlMode.ChaiJieError;
            }
            return;
        }

        if (controlled.CanControlled())
        {
            // In ChaiJie or AnZhuang, the first move of a grab stops camera orbiting, switches to
            // the matching drag mode and asks Lua to check panel state; later moves skip this
            // block. ChaiJieLianXi is never switched, so in practice mode the block runs on every
            // move.
            if (controlMode != ControlMode.AnZhuangDrag &&
                controlMode != ControlMode.ChaiJieDrag)
            {
                m_Camera.StopWorking();
                if (controlMode == ControlMode.ChaiJie)
                {
                    controlMode = ControlMode.ChaiJieDrag;
                }

                if (controlMode == ControlMode.AnZhuang)
                {
                    controlMode = ControlMode.AnZhuangDrag;
                }
                
                LuaFramework.Util.CallMethod("ToolsCtrl", "CheckPanelShowingState");
            }
        }

        // ChaiJieLianXi is listed because it never becomes ChaiJieDrag, and practice parts still
        // need to follow the finger.
        if (controlMode == ControlMode.AnZhuangDrag ||
            controlMode == ControlMode.ChaiJieDrag ||
            controlMode == ControlMode.ChaiJieLianXi)
        {
            // Keeping the part's camera-space depth moves it in a plane facing the camera. For
            // example, a part 5 units in front of the camera stays 5 units away while its screen x
            // and y follow the finger.
            var depth = mainCam.WorldToScreenPoint(controlled.GetTarget().position).z;
            controlled.GetTarget().position =
                mainCam.ScreenToWorldPoint(new Vector3(
                inputPos.x, inputPos.y, depth));

            // The controller receives the raw screen position; Installation measures its distance
            // to the marker from it.
            controlled.OnDrag(inputPos);
        }
    }

    private void ClickUpFunc()
    {
        // Camera orbiting resumes on every release, whether or not anything was held.
        m_Camera.StartWorking();
        if (controlled == null)
        {
            if (controlMode == ControlMode.ChaiJieError)
            {
                controlMode = ControlMode.ChaiJieLianXi;
            }
            return;
        }

        // ControllEnd runs before the reference is cleared, so the controller can still judge,
        // report and reset its own state.
        controlled.ControllEnd();
        controlled = null;

        // Drag modes fall back to their base mode so that the next tap picks a new part.
        switch (controlMode)
        {
            case ControlMode.ChaiJieDrag:
                controlMode = ControlMode.ChaiJie;
                break;
            case ControlMode.AnZhuangDrag:
                controlMode = ControlMode.AnZhuang;
                break;
            case ControlMode.ChaiJieLianXi:
                controlMode = ControlMode.ChaiJieLianXi;
                break;
        }
    }

    /// <summary>
    /// 拆卸模式
    /// </summary>
    public void SeparationMode()
    {
        controlMode = ControlMode.ChaiJie;
    }

    /// <summary>
    /// 拆卸练习模式
    /// </summary>
    public void SeparationPracMode()
    {
        controlMode = ControlMode.ChaiJieLianXi;
    }

    /// <summary>
    /// 安装模式
    /// </summary>
    public void InstallationMode(ControllerBase bi = null)
    {
        // A non-null controller is held at once, so installation drags need no tap to pick a part.
        // With null, the current controlled is kept.
        if (bi != null)
        {
            controlled = bi;
        }
        controlMode = ControlMode.AnZhuang;
    }

    public void NormalMode()
    {
        controlMode = ControlMode.Idle;
    }

    /// <summary>
    /// ChaiJie values are set by SeparationMode and SeparationPracMode, and AnZhuang by
    /// InstallationMode. The Drag values mark an active grab, and ChaiJieError marks a drag started
    /// on empty space in practice mode.
    /// </summary>
    private enum ControlMode
    {
        None,
        Idle,
        ChaiJie,
        AnZhuang,
        ChaiJieDrag,
        AnZhuangDrag,
        ChaiJieLianXi,
        ChaiJieError
    }
}
