/*
 * Covers the login scan screen: binding the camera preview and its aspect ratio, decoding QR
 * codes, and which decoded codes lead on to MainScene. It also covers pausing the camera and a
 * device without a rear camera. Scan attempts are counted from the engine log rather than observed
 * directly.
 */
using NatCamU.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScanTests
{
    private static int Decoded(string text)
    {
        // Counts exact matches only, giving the number of times the decoder reported this text.
        return Engine.Logs.FindAll(l => l == "Log: DECODED TEXT FROM QR: " + text).Count;
    }

    [Fact]
    public void Scan_ListedKeyword_LoadsMainScene_SetsCurrentKey_AndTurnsLandscape()
    {
        App.Login();
        Host.Frames(1);
        var preview = App.Find<RawImage>("CameraPreview");
        Assert.Same(NatCam.Preview, preview.texture);
        // 640 / 480 is about 1.333, compared to 3 decimal places.
        Assert.Equal(640 / 480f, preview.GetComponent<AspectRatioFitter>().aspectRatio, 3);

        Host.ShowQr("PUMP-100");
        Host.Wait(1.2f);
        // Nothing is decoded within the first 1.2 seconds, so the decode is not immediate.
        Assert.Equal(0, Decoded("PUMP-100"));
        Assert.True(Engine.RunUntil(() => Decoded("PUMP-100") == 1, 30));
        Assert.Equal("PUMP-100", GameData.CurrentKey);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.True(Screen.width > Screen.height);
        Assert.True(Engine.RunUntil(() => App.Scene == "MainScene"));

        // Back to the scan from the landscape model screen: upright again, its size stored.
        Host.Lua("Game.AsyncLoadScene('LoginScene')");
        Assert.True(Engine.RunUntil(() => App.Scene == "LoginScene"));
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // The portrait size stored on return is 1280 high by 720 wide.
        Assert.Equal(1280, GameData.Instance.PortraitHight);
        Assert.Equal(720, GameData.Instance.PortraitWidth);
    }

    [Fact]
    public void Scan_UnlistedCode_KeepsScanning()
    {
        App.Login();
        Host.ShowQr("NOT-A-PRODUCT");
        Host.Wait(3.2f);
        // Two decodes in 3.2 seconds show that an unlisted code leaves the scan running and the
        // key unset.
        Assert.Equal(2, Decoded("NOT-A-PRODUCT"));
        Assert.Equal("LoginScene", App.Scene);
        Assert.Null(GameData.CurrentKey);
        Host.ShowQr("PUMP-100");
        Assert.True(Engine.RunUntil(() => App.Scene == "MainScene"));
    }

    [Fact]
    public void CameraPause_StopsTheCameraAndTheScan()
    {
        App.Login();
        Host.Button("CameraPause");
        Assert.False(NatCam.IsPlaying);
        Host.ShowQr("PUMP-100");
        Host.Wait(3);
        // After the pause no decode is logged, even with a listed code in view.
        Assert.Equal(0, Decoded("PUMP-100"));
        Assert.Equal("LoginScene", App.Scene);
    }

    [Fact]
    public void Scan_WithoutARearCamera_Logs()
    {
        App.Login(rearCamera: false);
        Assert.Contains(Engine.Logs, l => l.Contains("Active camera is null"));
    }
}
