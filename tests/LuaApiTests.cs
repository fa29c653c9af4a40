/*
 * Runs the Lua-facing API of the wrapped C# types the way the Lua screens call it, and checks what
 * a wrong call reports. Scripts run through Host.Lua, and C# reads the resulting state or calls
 * Lua functions defined by those scripts. The first test ends by defining a global Lua drag
 * function, which C# then calls with a pointer event. pcall-wrapped calls show that errors stay
 * inside Lua.
 */
using System.IO;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LuaApiTests
{
    private static string ModelJson
    {
        get { return File.ReadAllText(Path.Combine(SampleServer.DataFolder, "Models", "PUMP-100.json")); }
    }

    [Fact]
    public void EveryWrap_WorksFromLua_AsAScreenCallsIt()
    {
        App.Model();
        // The ':' form passes the instance and '.' does not. tags is a C# array, so indexing
        // starts at 0. The model JSON is pasted into a Lua long string, which holds as long as it
        // contains no "]]". A doubled quote in this verbatim string becomes one quote in Lua.
        Host.Lua(@"
            local pm = ProcessManager.Instance
            pm:Initialization()
            assert(pm == ProcessManager.Instance and tostring(pm):find('ProcessManager'))
            assert(pm.ProcessType == ProcessType.Base and tostring(ProcessType.AnZhuangLianXi) == 'AnZhuangLianXi')
            pm.ProcessType = ProcessType.IntToEnum(2)
            assert(pm.ProcessType == ProcessType.AnZhuang)
            pm:SetSepContainer(ToolsCtrl.GetSeparationPanel())

            local gd = GameData.Instance
            assert(GameData.CurrentKey == 'PUMP-100' and GameData.GetNormalTextLog() == 'Water pump')
            local tags = gd:GetDisassemblyTag()
            assert(tags.Length == 4 and tags[0].modelName == 'Shaft' and tags[2].step == 3)
            assert(GameData.Data.TitleInfo == 'Water pump' and GameData.Data.CameraLevel == 1 and GameData.Data.DisaVideo:find('clip'))
            assert(gd.PortraitHight == 1280 and gd.PortraitWidth == 720)
            assert(gd.BaseInfoColl and gd.DisassemblyColl and gd.InstallationColl and gd.TargetsOrigColl)
            gd:Init()
            gd:LoadListJson('{""data"": [{""Name"": ""Fan"", ""KeyWords"": ""FAN-1""}]}')
            local info = DataInfo.New('t', 'ui', 'd', 'i', 'y', 'm')
            assert(info.TitleInfo == 't' and info.UiAbUrl == 'ui' and info.InstallVideo == 'i' and info.YuanLiVideo == 'y' and info.ModelAbUrl == 'm')

            local canvas = UnityEngine.GameObject.Find('Canvas').transform
            local up = UITagUpdate.Instance
            local label = canvas:Find('Tags/Motor')
            local part = UnityEngine.GameObject.Find('Pump(Clone)').transform:Find('Motor')
            up:StopWork() up:StartWork()
            up:Uninstall(part)
            up:RemoveBind(label) up:RemoveBind(part)
            up:AddBind(label, ProcessType.ChaiJie)
            up:AddBind(part, ProcessType.ChaiJie)
            up:AddBind(part, ProcessType.Base, 'InfoPanel')
            local e = BindElementTransmitter.New()
            e.TextObjectLeft = label:Find('Left/Text') e.TextObjectRight = label:Find('Right/Text')
            e.LineDynamicLeft = label:Find('Left/Line') e.LineDynamicRight = label:Find('Right/Line')
            e.StaticLineLeft = label:Find('AnchorLeft') e.StaticLineRight = label:Find('AnchorRight')
            up:AddBinderElement(label, e)
            up:BalanceTagsDirection()
            UIToolFrame.Instance:AddBinder('extra', canvas:Find('Tip'))
            assert(MyGameManager.Instance.name == 'AppManagers' and AsyncLoadScene.Instance ~= nil)
            assert(Base ~= nil)

            gd:DataClear()
            gd:LoadJson([[" + ModelJson + @"]])
            gd:StartBinding(UnityEngine.GameObject.Find('Pump(Clone)'))
            function drag(handler, data) handler:OnBeginDrag(data) handler:OnDrag(data) handler:OnEndDrag(data) end");
        // After DataClear, LoadJson and StartBinding, six targets are recorded.
        Assert.Equal(6, GameData.Instance.TargetsOrigColl.Count);

        Host.Lua("ProcessManager.Instance:OnClickAnZhuang()");
        var element = GameObject.Find("Motor,1");
        // The horizontal delta of -10 scrolls the element's parent list by -10 instead of moving a
        // part.
        var data = new PointerEventData(null) { delta = new Vector2(-10, 0), pointerDrag = element };
        // Lua.Call runs the global drag defined above, passing C# objects as its arguments.
        GameManager.Lua.Call("drag", element.GetComponent<UIDrag>(), data);
        Assert.Equal(-10, ((RectTransform)element.transform.parent).anchoredPosition.x, 3);
    }

    [Theory]
    [InlineData("MyGameManager.Instance.ChangeScreenToLandscape()", "no overload for method takes '0' arguments")]
    [InlineData("GameData.Instance:StartBinding('model')", "expected UnityEngine.GameObject, got string")]
    [InlineData("return DataInfo.TitleInfo", "attempt to index TitleInfo on a nil value")]
    [InlineData("MyGameManager.Instance.OnCallMainTipWindow = function() end", "The event 'MyGameManager.OnCallMainTipWindow' can only appear on the left hand side of += or -=")]
    public void AWrongCall_GivesALuaErrorThatPcallCatches(string call, string message)
    {
        App.Launch();
        // try returns pcall's status and message, so a failing call comes back as false plus text
        // instead of raising into C#.
        GameManager.Lua.DoString("function try(code) return pcall(load(code)) end");
        var result = GameManager.Lua.Call("try", call);
        Assert.False((bool)result[0]);
        Assert.Contains(message, (string)result[1]);
        // The process goes on.
        Host.Lua("assert(GameData.Instance ~= nil)");
    }

    [Fact]
    public void ValueTypes_KeepTheWrittenCopy()
    {
        App.Launch();
        // Writing 2.9 to step reads back 2, so step is an integer. same sees both writes, and a
        // new TransmitterLite starts at 0 and nil.
        Host.Lua(@"local t = TransmitterLite.New() local same = t
            t.step = 2.9 t.iconText = 'Motor'
            assert(same.step == 2 and same.iconText == 'Motor')
            local other = TransmitterLite.New()
            assert(other.step == 0 and other.iconText == nil)");
    }
}
