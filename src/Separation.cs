/*
 * Controls one disassembly step. Reset shows the part with its collider off and binds a UI tag,
 * and Begin turns the collider on so the part can be picked and dragged. ControllEnd judges each
 * release: a correct removal hides the part, adds its icon through Lua ToolsCtrl and advances
 * ProcessManager. In practice mode, a removal in the wrong order snaps the part back to the
 * position saved by Reset. SyncModel must run first, because the other methods use thisTarget and
 * thisCollider.
 */
using LitJson;
using LuaFramework;
using UnityEngine;


public class Separation : ControllerBase
{
    private DisState disState;
    private Collider thisCollider;
    private bool practiceMode;
    private Vector3 origPos;

    public Separation(Transmitter tm) : base(tm)
    {
    }

    private UIToolFrame m_UiToolFrame
    {
        get { return UIToolFrame.Instance; }
    }

    private ProcessManager m_ProcessManager
    {
        get { return ProcessManager.Instance; }
    }

    public void Begin()
    {
        disState = DisState.StandBy;
        thisCollider.enabled = true;
        if (!practiceMode)
        {
            Util.CallMethod("ToolsCtrl", "GetTip", Info);
        }
    }

    public override void SyncModel(string name, Transform tr)
    {
        if (string.Equals(name, modelName))
        {
            thisTarget = tr;
            thisCollider = thisTarget.GetComponent<Collider>();
        }
    }

    public override bool CanControlled()
    {
        if (disState == DisState.StandBy)
            return true;
        return false;
    }

    public override void ControllEnd()
    {
        // The current separation is released before any check, so it is cleared even when nothing
        // else happens.
        m_ProcessManager.StopCurrentSep();

        // When CanChaiXie is false the release changes nothing else: the part stays where it was
        // dropped and disState keeps its value.
        if (m_ProcessManager.CanChaiXie())
        {
            bool isExpectedStep = m_ProcessManager.NextSeparationPrac(step);

            //正常模式
            //练习模式正确
            if (!practiceMode || (practiceMode && isExpectedStep))
            {
                SaveToUI();
                m_ProcessManager.NextSeparation();

                var tagUpdate = UITagUpdate.Instance;
                tagUpdate.Uninstall(thisTarget);
                tagUpdate.RefreshTags();
            }
            else
            {
                // Reset captures origPos only in practice mode. SetPracticeMode must therefore
                // come before Reset for this snap-back to use a saved position.
                thisTarget.localPosition = origPos;
                m_UiToolFrame.StartWorkAutoStop("wrongTip", thisTarget, 2f);
                disState = DisState.StandBy;
            }
        }
    }
    
    public void Reset()
    {
        disState = DisState.Idle;
        thisTarget.gameObject.SetActive(true);
        thisCollider.enabled = false;
        if (practiceMode)
        {
            // The position is stored as a local position, so the snap-back is relative to the
            // part's parent.
            origPos = thisTarget.gameObject.transform.localPosition;
        }
            
        UITagUpdate.Instance.AddBind(thisTarget, ProcessType.ChaiJie, null);
    }

    public void SetPracticeMode()
    {
        practiceMode = true;
    }

    public void SetNormalMode()
    {
        practiceMode = false;
    }

    public override Transform GetTarget()
    {
        return thisTarget;
    }

    private void SaveToUI()
    {
        disState = DisState.Done;
        thisTarget.gameObject.SetActive(false);
        
        // Only step, icon text and image name are sent to Lua to build the entry for the removed
        // part.
        var uiElement = new TransmitterLite();
        uiElement.step = Step;
        uiElement.iconText = IconName;
        uiElement.uiImageName = UiImageName;
        
        Util.CallMethod("ToolsCtrl", "CreateSingleElement", uiElement);
    }

    private enum DisState
    {
        Idle,
        StandBy,
        Done,
    }
}
