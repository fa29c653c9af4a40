/*
 * Drives the landscape model screen end to end: reaching MainScene by a scan or by setting the key
 * directly, checking that the model-info request fills the game data and hides the loading panel,
 * and checking that the instantiated bundle exposes its parts and labels. The last test covers
 * tapping a part and the hide and show-all actions. Every assertion that follows an
 * Engine.RunUntil relies on the frames that call ran, and RunUntil returns false when its
 * condition never becomes true.
 */
using System.Linq;
using LuaFramework;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModelTests
{
    private static GameObject Ui(string path)
    {
        // Searches only under the Canvas object, so the active scene must contain one; a path that
        // is not found makes the .gameObject access throw.
        return GameObject.Find("Canvas").transform.Find(path).gameObject;
    }

    /// <summary>MainScene loaded with this key, without the scan.</summary>
    private static void LoadMainScene(string key)
    {
        // Sets the key and turns the screen to landscape before the load, as a successful scan
        // would, so MainScene sees the same state.
        App.Launch();
        GameData.CurrentKey = key;
        MyGameManager.Instance.ChangeScreenToLandscape();
        AsyncLoadScene.Instance.LoadScene("MainScene");
        Assert.True(Engine.RunUntil(() => App.Scene == "MainScene"));
    }

    [Fact]
    public void MainScene_FetchesTheModel_BuildsItsLabels_AndBindsItsParts()
    {
        App.Login();
        // Wraps the Lua controller-destroy hook so it records the destroyed scene in the global
        // ended, which the check below reads after the switch.
        Host.Lua("assert(CtrlManager.scene == 'LoginScene') local f = CtrlManager.OnDestoryController CtrlManager.OnDestoryController = function(s) ended = s f(s) end");
        Host.ShowQr("PUMP-100");
        Assert.True(Engine.RunUntil(() => App.Scene == "MainScene"));
        Host.Lua("assert(ended == 'LoginScene' and CtrlManager.scene == 'MainScene')");

        var manager = GameObject.Find("ModelSceneManager");
        Assert.NotNull(manager.GetComponent<ProcessManager>());
        Assert.NotNull(manager.GetComponent<UITagUpdate>());
        Assert.NotNull(manager.GetComponent<UIToolFrame>());
        Assert.NotNull(GameObject.Find("AvproViderPlayer").GetComponent<AvproVideoManager>());
        // The request is checked while Loading is still shown, before any reply has been handled.
        Assert.Contains("POST http://updates.example/Product/GetModelInfo", Host.Server.Requests);
        Assert.True(Ui("Loading").activeSelf);

        // Six targets appear only once the reply has been processed, so the later asserts run on
        // filled data.
        Assert.True(Engine.RunUntil(() => GameData.Instance.TargetsOrigColl.Count == 6));
        Assert.False(Ui("Loading").activeSelf);
        Assert.Equal("Water pump", Ui("Title").GetComponent<Text>().text);
        Assert.Equal("http://updates.example/Files/pump.bundle", GameData.Data.ModelAbUrl);
        Assert.Equal(6, GameData.Instance.BaseInfoColl.Count);
        Assert.Equal(4, GameData.Instance.DisassemblyColl.Count);
        var model = GameObject.Find("Pump(Clone)").transform;
        Assert.Equal(5, model.Cast<Transform>().Count(t => t.name == "fake"));
        // App.Part returns the very Transform that is a child of the clone, so later tests can
        // move parts through it.
        Assert.Same(model.Find("Motor"), App.Part("Motor"));
        foreach (var part in new[] { "Cover", "Impeller", "Shaft", "Motor" })
        {
            var label = Ui("Tags").transform.Find(part);
            // Shown once a disassembly mode places them.
            Assert.False(label.gameObject.activeSelf);
            Assert.Equal(part, label.Find("Left/Text").GetComponent<Text>().text);
        }
    }

    [Fact]
    public void MainScene_UnknownKey_LogsTheFailedRequest_AndHidesLoading()
    {
        LoadMainScene("NO-SUCH-PRODUCT");
        Host.Wait(1);
        // A 404 reply still hides Loading and adds no targets.
        Assert.Contains("Log: Error: HTTP/1.1 404", Engine.Logs);
        Assert.False(Ui("Loading").activeSelf);
        Assert.Empty(GameData.Instance.TargetsOrigColl);
    }

    [Fact]
    public void MainScene_WithoutAKey_AsksForNothing()
    {
        LoadMainScene(null);
        Host.Wait(1);
        // With a null key no POST is sent, yet scene initialisation still writes its completion
        // log line.
        Assert.DoesNotContain(Host.Server.Requests, r => r.StartsWith("POST"));
        Assert.Contains("Log: 场景数据初始化完毕", Engine.Logs);
    }

    [Fact]
    public void TapInOverview_ShowsThePartsInfo_HideRemovesIt_ShowAllRestoresEveryPart()
    {
        App.Model();
        Host.Touch(TouchPhase.Began, Host.ScreenPoint("Motor"));
        Host.Touch(TouchPhase.Ended, Host.ScreenPoint("Motor"));
        var info = Ui("InfoPanel");
        Assert.True(info.activeSelf);
        Assert.Equal("Motor: turns the shaft.", info.GetComponent<Text>().text);

        Host.Lua("ProcessManager.Instance:OnClickHide()");
        var motor = App.Part("Motor");
        Assert.False(motor.gameObject.activeSelf);
        Assert.False(Ui("Tags/Motor").activeSelf);
        Assert.False(info.activeSelf);

        var shaft = App.Part("Shaft");
        // Moves Shaft and disables its collider so the test shows ShowAll restores the stored
        // local position and the collider, not only the active state.
        shaft.localPosition = new Vector3(5, 5, 0);
        shaft.GetComponent<Collider>().enabled = false;
        Host.Lua("ProcessManager.Instance:OnClickShowAll()");
        Assert.True(motor.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 1.8f, 0), shaft.localPosition);
        Assert.True(shaft.GetComponent<Collider>().enabled);
        // ShowAll also puts the process type back to Base.
        Assert.Equal(ProcessType.Base, ProcessManager.Instance.ProcessType);

        // The info panel, bound to the part last tapped, follows it while the labels work.
        Host.Touch(TouchPhase.Began, Host.ScreenPoint("Shaft"));
        Host.Touch(TouchPhase.Ended, Host.ScreenPoint("Shaft"));
        Assert.Equal(Host.ScreenPoint("Shaft"), (Vector2)info.transform.position);
    }
}
