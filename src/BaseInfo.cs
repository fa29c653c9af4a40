/*
 * Controls a base model that can never be dragged, since CanControlled returns false. It shows the
 * model's info through the Lua NormalCtrl and toggles the model's visibility. SyncModel must bind
 * thisTarget and collider first, because Active, Hide and ShowUiInfo use them directly.
 */
using LitJson;
using LuaFramework;
using UnityEngine;

public class BaseInfo : ControllerBase
{
    private Collider collider;
    private TargetState targetState;

    public BaseInfo(Transmitter tm) : base(tm)
    {
        targetState = TargetState.Idle;
    }

    public override void ControllEnd()
    {
    }

    public override bool CanControlled()
    {
        return false;
    }

    public override Transform GetTarget()
    {
        return thisTarget;
    }

    public override void SyncModel(string name, Transform tr)
    {
        if (string.Equals(name, modelName))
        {
            thisTarget = tr;
            collider = thisTarget.GetComponent<Collider>();
        }
    }

    public void ShowUiInfo()
    {
        Util.CallMethod("NormalCtrl", "SetInfo", info);
        // The first value returned by the Lua GetSpePanelName call is taken as the panel name, and
        // the UI tag is bound to the model under that name.
        string panelName = Util.CallMethod("NormalCtrl", "GetSpePanelName")[0].ToString();
        UITagUpdate.Instance.AddBind(thisTarget, ProcessType.Base, panelName);
    }

    public void Active()
    {
        if (targetState == TargetState.Hided)
        {
            thisTarget.gameObject.SetActive(true);
            targetState = TargetState.Idle;
        }
        // The collider is enabled on every call, even when the model was not hidden.
        collider.enabled = true;
    }

    public void Hide()
    {
        if (targetState != TargetState.Hided)
        {
            thisTarget.gameObject.SetActive(false);
            targetState = TargetState.Hided;
            UITagUpdate.Instance.Uninstall(thisTarget);
            Util.CallMethod("NormalCtrl", "HideInfo");
        }
    }

    private enum TargetState
    {
        Idle,
        Hided
    }
}
