/*
 * Checks the two video players, the paged home screen, the back key and orientation calls, and the
 * small utilities for hashing, canvas points, downloads, layout and line logging. The video tests
 * subscribe to events, then poll the engine until the expected count arrives. The download tests
 * start coroutines on DownLoadManager.Instance and wait for their callbacks. Most assertions read
 * components under the canvas through Ui<T>.
 */
using System.Collections.Generic;
using System.IO;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Utils;
using Xunit;

public class MiscTests
{
    /// <summary>
    /// A clip served by the sample server, used by both video tests.
    /// </summary>
    private const string Clip = "http://updates.example/Files/disassembly.clip";

    private static T Ui<T>(string path) where T : Component
    {
        // Transform.Find reaches hidden objects under the canvas.
        return GameObject.Find("Canvas").transform.Find(path).GetComponent<T>();
    }

    [Fact]
    public void AvproVideo_OpensPlaysAndFinishes_OnTheDisplay()
    {
        App.Model();
        var video = AvproVideoManager.Instance;
        var events = new List<string>();
        video.OnPreparing += () => events.Add("preparing");
        video.OnPrepared += () => events.Add("prepared");
        video.OnFinishedPlaying += () => events.Add("finished");
        var logo = Ui<Image>("AvproLogo").mainTexture;
        video.SetDisplayImage(Ui<RectTransform>("AvproScreen"), Ui<RectTransform>("AvproLogo"));
        var display = Ui<DisplayUGUI>("AvproScreen");
        // SetDisplayImage puts the logo's texture on the display and hides the logo.
        // GameObject.Find returns only active objects, so it finds none.
        Assert.Null(GameObject.Find("AvproLogo"));
        Assert.Same(logo, display.mainTexture);

        video.SetCurrentUrl(Clip);
        // Preparing is raised synchronously, prepared arrives within 30 s, and the display then
        // shows 320-wide frames.
        Assert.Equal(new[] { "preparing" }, events);
        Assert.True(Engine.RunUntil(() => events.Count == 2, 30));
        Assert.Equal(320, display.mainTexture.width);
        Host.Wait(1);
        Assert.Contains("Log: First frame ready", Engine.Logs);
        video.PauseVideo();
        Host.Wait(2);
        // While paused for 2 s, no finished event arrives.
        Assert.Equal(2, events.Count);
        video.PlayVideo();
        Assert.True(Engine.RunUntil(() => events.Count == 3, 90));
        Assert.Equal("finished", events[2]);

        video.ClearCache();
        // ClearCache puts the logo texture back on the display.
        Assert.Same(logo, display.mainTexture);
        video.SetCurrentUrl("http://updates.example/Files/missing.clip");
        Host.Wait(0.5f);
        // A missing clip raises an error event, which is logged.
        Assert.Contains("Log: Event: Error", Engine.Logs);
    }

    [Fact]
    public void VideoPlayer_PreparesPlaysAndEnds_OnTheRawImage()
    {
        App.Model();
        var video = VideoManager.Instance;
        var image = Ui<RawImage>("VideoImage");
        var events = new List<string>();
        video.OnPreparing += () => events.Add("preparing");
        video.OnPrepared += () => events.Add("prepared");
        video.OnVideoOver += () => events.Add("over");
        video.ModuleInit(image.transform);
        var player = GameObject.Find("VideoManager/VideoPlayer").GetComponent<VideoPlayer>();
        // ModuleInit creates a player under VideoManager that plays from a URL into the given
        // RawImage.
        Assert.Equal(VideoSource.Url, player.source);

        video.PlayCurrentVideo(Clip);
        Assert.Equal(new[] { "preparing" }, events);
        Assert.True(Engine.RunUntil(() => events.Count == 2, 30));
        Assert.Same(player.texture, image.texture);
        Assert.True(player.isPlaying);
        Host.Wait(1);
        video.PauseVideo();
        Assert.False(player.isPlaying);
        video.ResetVideo();
        // ResetVideo rewinds to 0, and playing then runs to the end within 150 s.
        Assert.Equal(0, player.time);
        video.PlayVideo();
        Assert.True(Engine.RunUntil(() => events.Count == 3, 150));
        Assert.Equal("over", events[2]);
        video.StopVideo();
        // Stop leaves the player unprepared, and ClearCache empties the image's texture.
        Assert.False(player.isPrepared);
        video.ClearCache();
        Assert.Null(image.texture);
    }

    [Fact]
    public void FirstPageView_SnapsToTheNearestPage_AndSetsItsToggle()
    {
        App.Login();
        bool[] Toggles() => System.Array.ConvertAll(new[] { 0, 1, 2 }, i => Ui<Toggle>("Toggles/Toggle" + i).isOn);
        var pages = GameObject.Find("HomePages");
        var scroll = pages.GetComponent<ScrollRect>();
        // Three pages sit at normalized positions 0, 0.5 and 1. A 100 px drag ends nearest page 0,
        // so the view snaps back within 2 s.
        Host.UiDrag(pages, Host.Steps(new Vector2(-100, 0)));
        Host.Wait(2);
        Assert.Equal(0, scroll.horizontalNormalizedPosition, 2);

        Host.UiDrag(pages, Host.Steps(new Vector2(-200, 0)));
        // A 200 px drag ends below 0.5 but nearest the middle page, so it snaps to 0.5 and the
        // middle toggle turns on.
        Assert.True(scroll.horizontalNormalizedPosition < 0.5f);
        Host.Wait(2);
        Assert.Equal(0.5f, scroll.horizontalNormalizedPosition, 2);
        Assert.Equal(new[] { false, true, false }, Toggles());

        // A 700 px drag reaches the last page, and a further drag stays clamped at 1.
        Host.UiDrag(pages, Host.Steps(new Vector2(-700, 0)));
        Host.Wait(2);
        Assert.Equal(1, scroll.horizontalNormalizedPosition, 2);
        Host.UiDrag(pages, Host.Steps(new Vector2(-200, 0)));
        Host.Wait(2);
        Assert.Equal(1, scroll.horizontalNormalizedPosition, 2);
        Assert.Equal(new[] { false, false, true }, Toggles());
    }

    [Fact]
    public void BackKey_RaisesTheTipOfTheScene_ToLuaHandlers()
    {
        App.Login();
        // onPre is added twice and onMain once. The globals let later scripts read the counts.
        Host.Lua(@"pre, main = 0, 0
            local gm = MyGameManager.Instance
            onPre = function() pre = pre + 1 end
            for i = 1, 2 do gm.OnCallPreTipWindow = gm.OnCallPreTipWindow + onPre end
            onMain = function() main = main + 1 end
            gm.OnCallMainTipWindow = gm.OnCallMainTipWindow + onMain");
        Input.PressKey(KeyCode.Escape);
        Host.Frames(1);
        // In the login scene Escape raises only the pre-tip event.
        Host.Lua("assert(pre == 1 and main == 0)");
        Host.ShowQr("PUMP-100");
        Assert.True(Engine.RunUntil(() => App.Scene == "MainScene"));
        Input.PressKey(KeyCode.Escape);
        Host.Frames(1);
        // In MainScene Escape raises the main-tip event. After onMain is removed, another press
        // leaves main at 1.
        Host.Lua("assert(pre == 1 and main == 1) local gm = MyGameManager.Instance gm.OnCallMainTipWindow = gm.OnCallMainTipWindow - onMain");
        Input.PressKey(KeyCode.Escape);
        Host.Frames(1);
        Host.Lua("assert(main == 1)");

        Host.Lua("MyGameManager.Instance:ChangeScreenToPortrait()");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.True(Screen.height > Screen.width);
        Assert.Contains("Log: 转竖...", Engine.Logs);
        Host.Lua("MyGameManager.Instance:ChangeScreenToLandscape()");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Host.Lua("MyGameManager.QuitApplication()");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void BackKey_WithoutHandlers_DoesNothing()
    {
        App.Launch();
        Input.PressKey(KeyCode.Escape);
        Host.Frames(1);
        // With no handlers attached, the key press logs no error.
        Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Error"));
    }

    [Fact]
    public void Utilities_HashDownloadsCanvasPointsLayoutAndLogs()
    {
        App.Model();
        var file = Path.Combine(Application.persistentDataPath, "abc.txt");
        File.WriteAllText(file, "abc");
        // The expected value is the lowercase hex MD5 of "abc". A missing file gives an empty
        // string.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", UtilsFiles.GetFileHash(file));
        Assert.Equal("", UtilsFiles.GetFileHash(file + ".missing"));

        var info = Ui<RectTransform>("Tip");
        // Motor shows at (390, 360) and Tip at (440, 660), so the canvas point relative to Tip is
        // (-50, -300).
        Assert.Equal(new Vector2(390 - 440, 360 - 660), UtilsTransform.WorldToCanvas(Camera.main, null, App.Part("Motor").position, info));

        var runner = DownLoadManager.Instance;
        List<Sprite> sprites = null;
        runner.StartCoroutine(UtilsDownload.DownloadImages(new[] { "http://updates.example/Files/motor.png", "http://updates.example/Files/base.png" }, s => sprites = s));
        Assert.True(Engine.RunUntil(() => sprites != null, 30));
        // Sprites keep the URL order and take their names from the file names.
        Assert.Equal(new[] { "motor.png", "base.png" }, sprites.ConvertAll(s => s.name));
        Assert.Equal(new Color32(200, 60, 40, 255), sprites[0].texture.GetPixels32()[0]);
        bool called = false;
        // A URL that fails still calls back, with null.
        runner.StartCoroutine(UtilsDownload.DownloadImages(new[] { "http://updates.example/Files/none.png" }, s => { called = true; sprites = s; }));
        Assert.True(Engine.RunUntil(() => called, 30));
        Assert.Null(sprites);
        called = false;
        runner.StartCoroutine(UtilsDownload.DownloadImages(new string[0], s => called = true));
        runner.StartCoroutine(UtilsDownload.DownloadAssetBundle("", b => called = true));
        Host.Frames(10);
        // An empty list and an empty URL never call back.
        Assert.False(called);
        AssetBundle bundle = null;
        runner.StartCoroutine(UtilsDownload.DownloadAssetBundle("http://updates.example/Files/pump.bundle", b => bundle = b));
        Assert.True(Engine.RunUntil(() => bundle != null, 30));
        Assert.Equal("Pump", bundle.LoadAllAssets<GameObject>()[0].name);
        called = false;
        runner.StartCoroutine(UtilsDownload.DownloadAssetBundle("http://updates.example/Files/keywords.json", b => { called = true; bundle = b; }));
        Assert.True(Engine.RunUntil(() => called, 30));
        // A file that is not an asset bundle calls back with null.
        Assert.Null(bundle);

        var toolbar = Ui<RectTransform>("SeparationPanel/Toolbar");
        toolbar.sizeDelta = new Vector2(10, 10);
        toolbar.GetChild(0).gameObject.SetActive(true);
        LuaUtils.RefreshSizeFitter(toolbar);
        // After the first child is activated, RefreshSizeFitter recomputes the toolbar from its
        // 10x10 to (200, 80).
        Assert.Equal(new Vector2(200, 80), toolbar.sizeDelta);

        var check = new GameObject("LineCheck").AddComponent<LineDistanceLog>();
        check.LineDynamicLeft = Ui<RectTransform>("Tags/Tag/Left/Line");
        check.LineDynamicRight = Ui<RectTransform>("Tags/Tag/Right/Line");
        Host.Frames(1);
        // LineDistanceLog logs the vector between the two lines and its length, 180.
        Assert.Contains("Log: (-180.0, 0.0, 0.0)", Engine.Logs);
        Assert.Contains("Log: 180", Engine.Logs);
    }
}
