-- Sets up a scene's controllers when it starts and lets them go when it ends.
CtrlManager = {}

function CtrlManager.SceneInit(scene)
    CtrlManager.scene = scene
    if scene ~= "MainScene" then
        return
    end
    local canvas = UnityEngine.GameObject.Find("Canvas").transform
    local frame = UIToolFrame.Instance
    frame:AddBinder("dragFrame", canvas:Find("DragFrame"))
    frame:AddBinder("wrongTip", canvas:Find("WrongTip"))
    ProcessManager.Instance:SetSepContainer(ToolsCtrl.GetSeparationPanel())
    UITagUpdate.Instance:AddBind(canvas:Find(NormalCtrl.GetSpePanelName()), ProcessType.Base)
    ToolsCtrl.removed = {}
    ToolsCtrl.installs = {}
end

function CtrlManager.OnDestoryController(scene)
    if CtrlManager.scene == scene then
        CtrlManager.scene = nil
    end
end
