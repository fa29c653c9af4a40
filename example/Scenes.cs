// The engine's part of the start: what the app's scene files would hold (scene files are not written). Each
// builder makes its scene's objects, with the components and field values the scene would give them.
using System;
using System.Reflection;
using Developer.CameraExtension;
using LuaFramework;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = UnityEngine.Object;
using Range = Developer.CameraExtension.Range;

public static class Scenes
{
    /// <summary>
    /// Launch is the name under which BuildLaunch is registered. Register ties each scene name to
    /// the builder that creates its objects.
    /// </summary>
    public const string Launch = "StartScene";

    public static void Register()
    {
        Engine.RegisterScene(Launch, BuildLaunch);
        Engine.RegisterScene("LoginScene", BuildLogin);
        Engine.RegisterScene("MainScene", BuildMain);
    }

    /// <summary>The update check; the managers that live through every scene.</summary>
    private static void BuildLaunch()
    {
        // DontDestroyOnLoad lets AsyncLoadScene, MyGameManager and Main outlive the switches to
        // the other scenes, and only this builder creates them.
        Object.DontDestroyOnLoad(Go("AppManagers", null, typeof(AsyncLoadScene), typeof(MyGameManager), typeof(Main)));
        var canvas = Ui("Canvas", null, 0, 0, 720, 1280);
        var check = Go("VersionCheck", null, typeof(VersionCheck)).GetComponent<VersionCheck>();
        check.WaitingPanel = Ui("WaitingPanel", canvas, 0, 0, 720, 1280, typeof(Image), typeof(CanvasGroup));
        var selectRoot = Ui("SelectRoot", canvas, 0, 0, 720, 1280);
        // SelectPanel and its parent both start hidden, so showing the choice needs both
        // activated. At 110, 500 with a size of 500 by 300, the panel spans x 110 to 610, centred
        // in the 720 width.
        check.SelectPanel = Ui("SelectPanel", selectRoot, 110, 500, 500, 300, typeof(Image));
        check.SelectPanel.gameObject.SetActive(false);
        selectRoot.gameObject.SetActive(false);
        check.DownloadingPanel = Ui("DownloadingPanel", canvas, 110, 500, 500, 300, typeof(Image));
        // BytesShow and FillImage sit inside DownloadingPanel and are hidden or shown with it.
        check.BytesShow = Ui("BytesShow", check.DownloadingPanel, 20, 200, 460, 60, typeof(Text)).GetComponent<Text>();
        check.FillImage = Ui("FillImage", check.DownloadingPanel, 20, 100, 460, 40, typeof(Image)).GetComponent<Image>();
        check.LoadingPanel = Ui("LoadingPanel", canvas, 0, 0, 720, 1280, typeof(Image));
        check.LoadingPanel.gameObject.SetActive(false);
    }

    /// <summary>The home pages and the QR scan.</summary>
    private static void BuildLogin()
    {
        var canvas = Ui("Canvas", null, 0, 0, 720, 1280);
        Ui("CameraPreview", canvas, 0, 320, 720, 960, typeof(RawImage), typeof(AspectRatioFitter));
        var pages = Ui("HomePages", canvas, 0, 40, 720, 280, typeof(ScrollRect), typeof(FirstPageView));
        var scroll = pages.GetComponent<ScrollRect>();
        // The content is 2160 wide, three times the 720 view and one width for each of the three
        // toggles below. Vertical is turned off so the pages scroll only sideways.
        scroll.content = Ui("Content", pages, 0, 0, 2160, 280);
        scroll.vertical = false;
        var toggles = Ui("Toggles", canvas, 300, 0, 120, 40, typeof(ToggleGroup));
        for (int i = 0; i < 3; i++)
            Ui("Toggle" + i, toggles, i * 40, 0, 40, 40, typeof(Toggle)).GetComponent<Toggle>().group = toggles.GetComponent<ToggleGroup>();
        toggles.GetChild(0).GetComponent<Toggle>().isOn = true;
        // toggleList is private to FirstPageView, so it is set through reflection, after the
        // toggles exist.
        Serialized(pages.GetComponent<FirstPageView>(), "toggleList", toggles);
        Go("CodeScanner", null, typeof(CodeScanner));
        Go("LuaSceneInit", null, typeof(LuaSceneInit));
    }

    /// <summary>The model screen, in landscape: managers, camera, video players and the UI the Lua controllers use.</summary>
    private static void BuildMain()
    {
        Go("EventSystem", null, typeof(EventSystem));
        Go("TargetControl", null, typeof(TargetControl));
        var center = Go("CameraTarget", null).transform;
        var cam = Go("Main Camera", null, typeof(Camera), typeof(AroundCameraMobile));
        // The camera sits 10 units back on z, with CameraTarget at the origin, and looks along +z
        // toward it.
        cam.transform.position = new Vector3(0, 0, -10);
        var around = cam.GetComponent<AroundCameraMobile>();
        around.GameCamera = cam.GetComponent<Camera>();
        around.alignTarget = new AlignTarget(center, Vector2.zero, 10, new Range(-60, 60), new Range(5, 20));
        around.touchSetting = new TouchSetting(0.2f, 0.02f, 0.01f);
        // The MediaPlayer is a child named AvproViderPlayer under ModelSceneManager. The
        // VideoPlayer, with its AudioSource, is a child of VideoManager.
        Go("AvproViderPlayer", Go("ModelSceneManager", null, typeof(ModelSceneManager)).transform, typeof(MediaPlayer));
        Go("DownLoadManager", null, typeof(DownLoadManager));
        Go("VideoPlayer", Go("VideoManager", null, typeof(VideoManager)).transform, typeof(VideoPlayer), typeof(AudioSource));

        var canvas = Ui("Canvas", null, 0, 0, 1280, 720);
        Ui("Title", canvas, 40, 660, 400, 40, typeof(Text));
        foreach (var hidden in new[] { Ui("InfoPanel", canvas, 0, 0, 300, 80, typeof(Text)), Ui("Tip", canvas, 440, 660, 400, 40, typeof(Text)),
            Ui("TutorialBtn", canvas, 40, 600, 160, 40, typeof(Image), typeof(Text)) })
            hidden.gameObject.SetActive(false);
        var sep = Ui("SeparationPanel", canvas, 1080, 0, 200, 720, typeof(Image));
        Ui("Element", Ui("Toolbar", sep, 0, 0, 200, 720), 0, 0, 200, 80, typeof(Text)).gameObject.SetActive(false);
        // A sideways list: the 2000-wide content scrolls horizontally in the 1280 view, its
        // Element is a hidden template, and the list itself starts hidden.
        var list = Ui("InstallList", canvas, 0, 0, 1280, 120, typeof(ScrollRect), typeof(Image));
        var content = Ui("Content", list, 0, 0, 2000, 120);
        list.GetComponent<ScrollRect>().content = content;
        list.GetComponent<ScrollRect>().vertical = false;
        Ui("Element", content, 0, 0, 120, 120, typeof(Image), typeof(Text), typeof(UIDrag)).gameObject.SetActive(false);
        list.gameObject.SetActive(false);

        // Tags holds one hidden Tag with Left and Right halves. dir mirrors their x, so the Left
        // text sits at -150 with its line at -90, and the Right ones at 150 and 90. The anchors
        // are children of Tag itself.
        var tag = Ui("Tag", Ui("Tags", canvas, 0, 0, 0, 0), 0, 0, 0, 0);
        foreach (var side in new[] { "Left", "Right" })
        {
            float dir = side == "Left" ? -1 : 1;
            var half = Ui(side, tag, 0, 0, 0, 0);
            Ui("Text", half, dir * 150, 60, 120, 30, typeof(Text));
            Ui("Line", half, dir * 90, 60, 1, 1);
            Ui("Anchor" + side, tag, 0, 0, 1, 1);
        }
        tag.gameObject.SetActive(false);
        Ui("DragFrame", canvas, 0, 0, 120, 120, typeof(Image)).gameObject.SetActive(false);
        Ui("WrongTip", canvas, 0, 0, 120, 120, typeof(Image)).gameObject.SetActive(false);
        Ui("Arrow", canvas, 0, 0, 80, 20, typeof(UIToolArrow));
        Ui("VideoImage", canvas, 400, 200, 480, 270, typeof(RawImage));
        Ui("AvproScreen", canvas, 400, 200, 480, 270);
        // The logo gets a sprite made from a 4 by 4 texture, with its pivot at the centre and 100
        // pixels a unit.
        Ui("AvproLogo", canvas, 400, 200, 480, 270, typeof(Image)).GetComponent<Image>().sprite =
            Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100);
        Ui("Loading", canvas, 0, 0, 1280, 720, typeof(Image)).gameObject.SetActive(false);
    }

    /// <summary>
    /// SetParent with false keeps the local values, so the positions Ui sets afterwards are in the
    /// parent's space. A null parent leaves the object at the scene's root.
    /// </summary>
    private static GameObject Go(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>The graphics that catch the pointer; labels, frames and backdrops let it through.</summary>
    private static readonly string[] Touchable = { "SeparationPanel", "InstallList", "Element", "TutorialBtn" };

    /// <summary>A UI object with its pivot at its lower left corner, placed in its parent's pixels.</summary>
    private static RectTransform Ui(string name, Transform parent, float x, float y, float width, float height, params Type[] types)
    {
        // RectTransform goes first among the component types so the object gets it in place of a
        // plain Transform; the cast below depends on this.
        var all = new Type[types.Length + 1];
        all[0] = typeof(RectTransform);
        types.CopyTo(all, 1);
        var rt = (RectTransform)Go(name, parent, all).transform;
        // With the pivot at zero, anchoredPosition is the lower left corner: x 20, y 200 at 460 by
        // 60 puts BytesShow from 20 to 480 across its panel.
        rt.pivot = Vector2.zero;
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(width, height);
        var graphic = rt.GetComponent<Graphic>();
        // Only objects given a Graphic type such as Image, Text or RawImage have a graphic. Of
        // those, only Touchable names catch raycasts, and the rest are set not to.
        if (graphic != null) graphic.raycastTarget = Array.IndexOf(Touchable, name) >= 0;
        return rt;
    }

    /// <summary>A private serialized field, as the scene file sets it.</summary>
    private static void Serialized(object component, string field, object value)
    {
        // These flags miss private fields declared on a base class. A wrong name gives null, and
        // SetValue then throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
