-- The tool screen: the separation panel with a toolbar of the parts taken off, the install list of parts
-- to put back, the step tip and the tutorial button.
ToolsCtrl = { removed = {}, installs = {} }

local function ui(path)
    return UnityEngine.GameObject.Find("Canvas").transform:Find(path)
end

local function setText(tr, value)
    tr.gameObject:GetComponent("Text").text = value
end

-- A copy of the parent's "Element" template under it, named, labelled and shown.
local function copyOf(parentPath, name, label)
    local parent = ui(parentPath)
    local tr = UnityEngine.Object.Instantiate(parent:Find("Element").gameObject, parent).transform
    tr.name = name
    setText(tr, label)
    tr.gameObject:SetActive(true)
    return tr.gameObject
end

local function hideAll(list)
    for _, go in pairs(list) do
        go:SetActive(false)
    end
end

function ToolsCtrl.GetSeparationPanel()
    return ui("SeparationPanel")
end

function ToolsCtrl.GetTip(info)
    local tip = ui("Tip")
    tip.gameObject:SetActive(true)
    setText(tip, info)
end

function ToolsCtrl.HideTip()
    ui("Tip").gameObject:SetActive(false)
end

function ToolsCtrl.ShowTutorialBtn(mode)
    local button = ui("TutorialBtn")
    button.gameObject:SetActive(true)
    setText(button, mode)
end

function ToolsCtrl.ChaiXieInit()
    ui("SeparationPanel").gameObject:SetActive(true)
    ui("InstallList").gameObject:SetActive(false)
    ui("TutorialBtn").gameObject:SetActive(false)
    hideAll(ToolsCtrl.removed)
    ToolsCtrl.removed = {}
end

function ToolsCtrl.CreateSingleElement(transmitterLite)
    local go = copyOf("SeparationPanel/Toolbar", transmitterLite.iconText, transmitterLite.iconText)
    table.insert(ToolsCtrl.removed, go)
end

function ToolsCtrl.AnZhuangInit()
    ui("SeparationPanel").gameObject:SetActive(false)
    ui("InstallList").gameObject:SetActive(true)
    ui("TutorialBtn").gameObject:SetActive(false)
end

function ToolsCtrl.CreateInstallElements(transmitterLites, text)
    hideAll(ToolsCtrl.installs)
    ToolsCtrl.installs = {}
    for i = 0, transmitterLites.Length - 1 do
        local t = transmitterLites[i]
        ToolsCtrl.installs[t.step] = copyOf("InstallList/Content", t.iconText .. "," .. t.step, t.iconText .. text)
    end
end

function ToolsCtrl.InstallDone(step)
    local go = ToolsCtrl.installs[step]
    if go then
        go:SetActive(false)
    end
end

-- A part is being dragged: the tip would cover the screen, so it goes until the next step brings it back.
function ToolsCtrl.CheckPanelShowingState()
    ui("Tip").gameObject:SetActive(false)
end
