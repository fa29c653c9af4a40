using LuaFramework;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchScene_BringsLuaUp_AndMyGameManagerInitialisesGameData()
    {
        Host.Start();
        Assert.False(GameManager.Initialized);
        Assert.True(Engine.RunUntil(() => GameManager.Initialized));

        // LuaBinder bound every wrap and Main.lua loaded the controllers.
        Host.Lua(@"assert(UnityEngine.Object and UnityEngine.GameObject and UnityEngine.Transform and UnityEngine.UI.Text)
            assert(AsyncLoadScene and Base and BindElementTransmitter and DataInfo and GameData and MyGameManager)
            assert(ProcessManager and ProcessType and Transmitter and TransmitterLite and UIDrag and UITagUpdate)
            assert(UIToolArrow and UIToolFrame and CtrlManager.SceneInit and Game.FromCSharpJson)
            assert(CommonCtrl.ShowLoading and NormalCtrl.SetInfo and ToolsCtrl.InstallDone)");
        Assert.Contains("GET http://updates.example/MobileClient/GetVersion", Host.Server.Requests);

        // GameData.Init tied DataClear to every finished scene load.
        GameData.Instance.InstallationColl.Add(99, null);
        AsyncLoadScene.Instance.LoadScene("LoginScene");
        Assert.True(Engine.RunUntil(() => App.Scene == "LoginScene"));
        Assert.Empty(GameData.Instance.InstallationColl);
    }
}
