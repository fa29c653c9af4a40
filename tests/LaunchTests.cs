/*
 * Checks launch and update: Lua starting up, the version check against a local sample server,
 * downloading and installing an apk through logged Android calls, quitting, and scene loading
 * before and after Lua is ready. Each test launches the host, then reads panels, server requests,
 * engine logs and the Android call log. The local version file is changed only inside try/finally,
 * so later tests read it unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests
{
    /// <summary>
    /// Transform.Find reaches hidden panels, so their activeSelf can be asserted.
    /// </summary>
    private static GameObject Panel(string name)
    {
        return GameObject.Find("Canvas").transform.Find(name).gameObject;
    }

    [Fact]
    public void LaunchScene_BringsLuaUp_AndMyGameManagerInitialisesGameData()
    {
        Host.Start();
        // Start does not initialize synchronously; frames have to run first.
        Assert.False(GameManager.Initialized);
        Assert.True(Engine.RunUntil(() => GameManager.Initialized));

        // LuaBinder bound every wrap and Main.lua loaded the controllers.
        Host.Lua(@"assert(UnityEngine.Object and UnityEngine.GameObject and UnityEngine.Transform and UnityEngine.UI.Text)
            assert(AsyncLoadScene and Base and BindElementTransmitter and DataInfo and GameData and MyGameManager)
            assert(ProcessManager and ProcessType and Transmitter and TransmitterLite and UIDrag and UITagUpdate)
            assert(UIToolArrow and UIToolFrame and CtrlManager.SceneInit and Game.FromCSharpJson)
            assert(CommonCtrl.ShowLoading and NormalCtrl.SetInfo and ToolsCtrl.InstallDone)");

        // GameData.Init tied DataClear to every finished scene load.
        GameData.Instance.InstallationColl.Add(99, null);
        // A dummy entry keyed 99 makes the clear visible: after the load finishes, the collection
        // is empty.
        AsyncLoadScene.Instance.LoadScene("LoginScene");
        Assert.True(Engine.RunUntil(() => App.Scene == "LoginScene"));
        Assert.Empty(GameData.Instance.InstallationColl);
    }

    [Fact]
    public void VersionCheck_SameVersion_FadesTheWaitingPanelOut()
    {
        App.Launch();
        Assert.Contains("GET http://updates.example/MobileClient/GetVersion", Host.Server.Requests);
        Assert.False(Panel("DownloadingPanel").activeSelf);
        var group = Panel("WaitingPanel").GetComponent<CanvasGroup>();
        // The waiting panel stays fully opaque for at least 0.4 s, is still active halfway through
        // its fade, and goes inactive within 60 s. The select panel never shows.
        Host.Wait(0.4f);
        Assert.Equal(1, group.alpha);
        Assert.True(Engine.RunUntil(() => group.alpha < 0.6f));
        Assert.True(Panel("WaitingPanel").activeSelf);
        Assert.True(Engine.RunUntil(() => !Panel("WaitingPanel").activeSelf, 60));
        Assert.False(Panel("SelectRoot").activeSelf);
    }

    [Fact]
    public void VersionCheck_OtherVersion_OffersTheUpdate()
    {
        // The server reports 1.1.0, which differs from the local version, so the update offer
        // replaces the waiting panel within 0.2 s.
        App.Launch(serverData: App.ServerWithVersion("1.1.0"));
        Host.Wait(0.2f);
        Assert.False(Panel("WaitingPanel").activeSelf);
        Assert.True(Panel("SelectRoot").activeSelf);
        Assert.True(Panel("SelectRoot/SelectPanel").activeSelf);
    }

    [Fact]
    public void VersionCheck_TestVersion_AsksTheTestServer_AndANetworkErrorLeavesThePanels()
    {
        var local = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "LocalData.json");
        var kept = File.ReadAllText(local);
        try
        {
            // A "-Beta" local version sends the check to the test server instead. The finally
            // block restores the file.
            File.WriteAllText(local, "{\"Version\": \"1.0.0-Beta\"}");
            App.Launch();
            Assert.Contains("GET http://192.168.10.32/MobileClient/GetVersion", Host.Server.Requests);

            File.WriteAllText(local, "{\"Version\": \"1.0.0\"}");
            var noHosts = App.ServerWithVersion("1.0.0");
            // An empty hosts.txt leaves the server name unresolvable. The error is logged and both
            // panels stay as they were.
            File.WriteAllText(Path.Combine(noHosts, "hosts.txt"), "");
            App.Launch(serverData: noHosts);
            Host.Wait(2);
            Assert.Contains(Engine.Logs, l => l.Contains("Error: Cannot resolve destination host"));
            Assert.True(Panel("WaitingPanel").activeSelf);
            Assert.False(Panel("SelectRoot").activeSelf);
        }
        finally
        {
            File.WriteAllText(local, kept);
        }
    }

    [Fact]
    public void ComfirmDownload_ShowsProgress_WritesTheApk_AndInstallsIt()
    {
        App.Launch(serverData: App.ServerWithVersion("1.1.0"));
        Host.Wait(0.2f);
        Host.Button("ComfirmDownload");
        Assert.True(Panel("DownloadingPanel").activeSelf);
        var bytes = Panel("DownloadingPanel/BytesShow").GetComponent<Text>();
        var fill = Panel("DownloadingPanel/FillImage").GetComponent<Image>();
        bool partial = false;
        // The apk is saved under the name built from the server's version, 1.1.0, while the file
        // fetched is the server's V1.0.0 apk.
        var apk = Path.Combine(Application.persistentDataPath, "cpsc.V1.1.0.apk");
        Assert.True(Engine.RunUntil(() =>
        {
            // partial is ORed over every polled frame, so a midway fill with text such as
            // "0.1K/0.1K" only has to be seen once.
            partial |= fill.fillAmount > 0 && fill.fillAmount < 1 && Regex.IsMatch(bytes.text ?? "", @"^\d+\.\dK/0\.1K$");
            return File.Exists(apk);
        }));
        Assert.True(partial);
        Assert.Contains("HEAD http://updates.example/Files/cpsc.V1.0.0.apk", Host.Server.Requests);
        Assert.Equal(File.ReadAllBytes(Path.Combine(SampleServer.DataFolder, "Files", "cpsc.V1.0.0.apk")), File.ReadAllBytes(apk));
        // The install goes through the installer plugin's OpenFile, with a java.io.File built from
        // the saved path.
        var call = AndroidJavaObject.Log.Single(l => l.Member == "OpenFile");
        Assert.Equal("com.androidinstallerplugin.installerplugin.AndroidInstaller", call.Class);
        Assert.Contains(AndroidJavaObject.Log, l => l.Class == "java.io.File" && (string)l.Args[0] == apk);

        // Coming back from the installer quits.
        Engine.Pause(true);
        Assert.False(Application.quitRequested);
        Engine.Pause(false);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ComfirmDownload_ApkMissingOnTheServer_WritesAndInstallsNothing()
    {
        var server = App.ServerWithVersion("1.2.0");
        // Without the file, the server answers 404.
        File.Delete(Path.Combine(server, "Files", "cpsc.V1.0.0.apk"));
        App.Launch(serverData: server);
        Host.Wait(0.2f);
        Host.Button("ComfirmDownload");
        Host.Wait(1);
        // The 404 is logged as an ordinary log line, no line starts with "Error", and neither a
        // file nor an install follows.
        Assert.Contains("Log: : Error: HTTP/1.1 404", Engine.Logs);
        Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Error"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "cpsc.V1.2.0.apk")));
        Assert.DoesNotContain(AndroidJavaObject.Log, l => l.Member == "OpenFile");
    }

    [Theory]
    [InlineData("Android OS 6.0.1 / API-23 (MMB29M)", true)]
    [InlineData("iOS 12.1", false)]
    public void ComfirmDownload_ApkAlreadyThere_InstallsAtOnce_ByApiLevel(string os, bool installs)
    {
        App.Launch(os, serverData: App.ServerWithVersion("1.1.0"));
        Host.Wait(0.2f);
        // An apk already at the target path skips the download entirely.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "cpsc.V1.1.0.apk"), "apk");
        Host.Button("ComfirmDownload");
        Assert.DoesNotContain(Host.Server.Requests, r => r.Contains("Files/"));
        // Below API 24 an ACTION_VIEW intent for the file starts; with no API level nothing is installed.
        Assert.Equal(installs, AndroidJavaObject.Log.Any(l => l.Member == "startActivity"));
        Assert.Equal(installs, AndroidJavaObject.Log.Any(l => l.Class == "android.content.Intent" && l.Member == "setDataAndType"));
        Assert.DoesNotContain(AndroidJavaObject.Log, l => l.Member == "OpenFile");
        Engine.Pause(false);
        // A quit on resume follows only when an install started.
        Assert.Equal(installs, Application.quitRequested);
    }

    [Fact]
    public void UIQuitApp_Quits()
    {
        App.Launch();
        Host.Button("UIQuitApp");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void EnterScene_BeforeLuaIsUp_ShowsLoading_ThenLoadsLoginScene()
    {
        Host.Start();
        Host.Button("EnterScene");
        // Before initialization, EnterScene shows the loading panel and loads the login scene only
        // once initialization is done.
        Assert.False(GameManager.Initialized);
        Assert.True(Panel("LoadingPanel").activeSelf);
        Assert.True(Engine.RunUntil(() => App.Scene == "LoginScene"));
        Assert.True(GameManager.Initialized);
    }

    [Fact]
    public void EnterScene_AfterLuaIsUp_LoadsLoginSceneAtOnce()
    {
        App.Launch();
        Host.Button("EnterScene");
        // After launch the load needs no loading panel and completes in one frame.
        Assert.False(Panel("LoadingPanel").activeSelf);
        Host.Frames(1);
        Assert.Equal("LoginScene", App.Scene);
    }

    [Fact]
    public void LoadSceneWaiting_HoldsUntilLuaInitCompleted_AndWaitInitCompletedHoldsAgain()
    {
        App.Launch();
        var loader = AsyncLoadScene.Instance;
        // Each WaitInitCompleted holds the pending load until the next LuaInitCompleted. The
        // second wait, called after the first completion, holds it again, so the scene loads only
        // after the second completion.
        loader.LoadSceneWaiting("LoginScene");
        loader.WaitInitCompleted();
        Host.Frames(30);
        Assert.Equal(Scenes.Launch, App.Scene);
        loader.LuaInitCompleted();
        loader.WaitInitCompleted();
        Host.Frames(30);
        Assert.Equal(Scenes.Launch, App.Scene);
        loader.LuaInitCompleted();
        Host.Frames(2);
        Assert.Equal("LoginScene", App.Scene);
    }
}
