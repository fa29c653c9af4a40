/*
 * Controls one installation step. The part is dragged toward an invisible marker, "fake", that
 * records its assembled pose, and each release is judged against that marker. OnDrag sets
 * isCorrectPos during the drag, and ControllEnd either completes the step through Lua ToolsCtrl
 * and ProcessManager or hides the part and returns it to standby. CreateFake must run after
 * SyncModel and before ShowTarget or OnDrag, because both of those read fakeTransform.
 */
using LitJson;
using LuaFramework;
using UnityEngine;

public class Installation : ControllerBase
{
    private InstallState insState;
    private bool practiceMode;
    private Transform fakeTransform;
    private Camera mainCam;
    private bool isCorrectPos;
    private ProcessManager m_ProcessManager;

    public Installation(Transmitter tm) : base(tm)
    {
        mainCam = Camera.main;
        m_ProcessManager = ProcessManager.Instance;
    }

    private UIToolFrame m_UiToolFrame
    {
        get { return UIToolFrame.Instance; }
    }

    public void Begin()
    {
        // Step 0 is completed at once: the part is shown in place, marked correct and passed
        // through ControllEnd's success path.
        if (step == 0)
        {
            thisTarget.gameObject.SetActive(true);
            isCorrectPos = true;
            ControllEnd();
            return;
        }
        insState = InstallState.StandBy;
        // Lua tips are requested only in normal mode.
        if (!practiceMode)
        {
            Util.CallMethod("ToolsCtrl", "GetTip", Info);
        }
    }

    public void SetPracticeMode()
    {
        practiceMode = true;
    }

    public void SetNormalMode()
    {
        practiceMode = false;
    }

    public void ShowTarget()
    {
        thisTarget.gameObject.SetActive(true);
        m_UiToolFrame.StartWork("dragFrame", fakeTransform);
    }

    public void HideTarget()
    {
        thisTarget.gameObject.SetActive(false);
    }

    public void CreateFake()
    {
        // The marker copies the part's local pose under the same parent, so it keeps the assembled
        // position after the part is moved away.
        fakeTransform = new GameObject("fake").transform;
        fakeTransform.SetParent(thisTarget.parent);
        fakeTransform.localPosition = thisTarget.localPosition;
        fakeTransform.localRotation = thisTarget.localRotation;
    }

    public override void ControllEnd()
    {
        if (isCorrectPos)
        {
            // The result matters only in practice mode. Outside practice mode a correct drop
            // completes the step whatever this returns.
            bool isExpectedStep = m_ProcessManager.NextInstallPrac(step);
            
            if (isExpectedStep ||
                !practiceMode)
            {
                Util.CallMethod("ToolsCtrl", "InstallDone", step);
                insState = InstallState.Done;
                m_ProcessManager.NextInstallation();
            }

            // In practice mode, a correct drop made at the wrong point in the order shows the
            // wrong tip at the marker for 2 seconds, hides the part and returns it to standby.
            if (practiceMode && !isExpectedStep)
            {
                m_UiToolFrame.StartWorkAutoStop("wrongTip", fakeTransform,2f);
                thisTarget.gameObject.SetActive(false);
                insState = InstallState.StandBy;
            }
        }
        else
        {
            thisTarget.gameObject.SetActive(false);
            insState = InstallState.StandBy;
        }

        // Runs on every path, so the current installation is released and the drag frame stopped
        // whatever the outcome.
        m_ProcessManager.StopCurrentInst();
        m_UiToolFrame.StopWork("dragFrame");
    }

    public override bool CanControlled()
    {
        if (insState == InstallState.StandBy)
            return true;
        return false;
    }

    public override Transform GetTarget()
    {
        return thisTarget;
    }

    public void Reset()
    {
        isCorrectPos = false;
        insState = InstallState.Idle;
        thisTarget.gameObject.SetActive(false);
    }

    public override void OnDrag(Vector2 pos)
    {
        Vector2 markerPos = mainCam.WorldToScreenPoint(fakeTransform.position);
        // A drop counts as correct within 80 pixels of the marker's screen position. For example,
        // a marker at (400,300) and a pointer at (450,340) are about 64 pixels apart, so the part
        // snaps onto the marker.
        if (Vector2.Distance(markerPos, pos) < 80)
        {
            thisTarget.position = fakeTransform.position;
            isCorrectPos = true;
        }
        else
        {
            isCorrectPos = false;
        }
    }

    private enum InstallState
    {
        Idle,
        StandBy,
        Done,
    }
}
