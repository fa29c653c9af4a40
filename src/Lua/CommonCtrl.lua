-- Panels every screen shares: the loading panel.
CommonCtrl = {}

local function loading()
    return UnityEngine.GameObject.Find("Canvas").transform:Find("Loading").gameObject
end

function CommonCtrl.ShowLoading()
    loading():SetActive(true)
end

function CommonCtrl.HideLoading()
    loading():SetActive(false)
end
