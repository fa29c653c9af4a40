-- The overview's info panel: the text of the part last tapped, shown beside it.
NormalCtrl = {}

local panelName = "InfoPanel"

local function panel()
    return UnityEngine.GameObject.Find("Canvas").transform:Find(panelName).gameObject
end

function NormalCtrl.SetInfo(info)
    local go = panel()
    go:SetActive(true)
    go:GetComponent("Text").text = info
end

function NormalCtrl.GetSpePanelName()
    return panelName
end

function NormalCtrl.HideInfo()
    panel():SetActive(false)
end
