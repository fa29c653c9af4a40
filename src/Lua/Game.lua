-- The model screen's data from C#: the title and one label per disassembly part; scene changes.
Game = {}

local function setText(tr, value)
    tr.gameObject:GetComponent("Text").text = value
end

function Game.FromCSharpJson(dataInfo)
    local canvas = UnityEngine.GameObject.Find("Canvas").transform
    setText(canvas:Find("Title"), dataInfo.TitleInfo)
    local root = canvas:Find("Tags")
    local template = root:Find("Tag")
    local tagUpdate = UITagUpdate.Instance
    local tags = GameData.Instance:GetDisassemblyTag()
    for i = 0, tags.Length - 1 do
        local tag = tags[i]
        local tr = UnityEngine.Object.Instantiate(template.gameObject, root).transform
        tr.name = tag.modelName
        setText(tr:Find("Left/Text"), tag.iconText)
        setText(tr:Find("Right/Text"), tag.iconText)
        tagUpdate:AddBind(tr, ProcessType.ChaiJie)
        local elements = BindElementTransmitter.New()
        elements.TextObjectLeft = tr:Find("Left/Text")
        elements.TextObjectRight = tr:Find("Right/Text")
        elements.LineDynamicLeft = tr:Find("Left/Line")
        elements.LineDynamicRight = tr:Find("Right/Line")
        elements.StaticLineLeft = tr:Find("AnchorLeft")
        elements.StaticLineRight = tr:Find("AnchorRight")
        tagUpdate:AddBinderElement(tr, elements)
    end
    tagUpdate:BalanceTagsDirection()
end

function Game.AsyncLoadScene(scene)
    AsyncLoadScene.Instance:LoadScene(scene)
end
