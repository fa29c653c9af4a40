// The engine's part of the start: the phone the app runs on, its frames, and the user's fingers and keys as the
// engine and its event system would hand them on. Program.cs and the tests drive the app through this.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LuaFramework;
using NatCamU.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using ZXing;
using ZXing.Common;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>The server stand-in that the app's host names point at.</summary>
    public static SampleServer Server { get; private set; }

    /// <summary>
    /// A fresh install of the app started on an Android phone held upright (720x1280), with or without a rear
    /// camera, its hosts pointed at the server stand-in over the given data folder (the sample's by default).
    /// </summary>
    public static void Start(string operatingSystem = "Android OS 9 / API-28 (PPR1.180610.011)", bool rearCamera = true, string serverData = null)
    {
        Engine.Reset();
        Scenes.Register();
        Server = SampleServer.MapHosts(serverData ?? SampleServer.DataFolder);
        var dataPath = Path.Combine(Path.GetTempPath(), "game-data");
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        Engine.Device(720, 1280, RuntimePlatform.Android, operatingSystem, dataPath);
        Screen.orientation = ScreenOrientation.Portrait;
        NatCam.Pause();
        DeviceCamera.RearCamera = rearCamera ? new DeviceCamera() : null;
        GameData.CurrentKey = null;
        Engine.LoadScene(Scenes.Launch);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        Frames((int)Math.Ceiling(seconds * 60));
    }

    /// <summary>Where an object shows: the middle of a UI object's rect, or a world object's point on the camera.</summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        if (go.transform is RectTransform r)
            return (Vector2)r.position + new Vector2(r.rect.x + r.rect.width / 2, r.rect.y + r.rect.height / 2);
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    /// <summary>A part of the model before a UI object of the same name (its label); a path such as "a/b" works too.</summary>
    public static Vector2 ScreenPoint(string name)
    {
        var go = Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.name == name)
            .OrderBy(t => t is RectTransform).Select(t => t.gameObject).FirstOrDefault() ?? GameObject.Find(name);
        if (go == null) throw new ArgumentException("No active object " + name);
        return ScreenPoint(go);
    }

    /// <summary>One finger's touch, then a frame.</summary>
    public static void Touch(TouchPhase phase, Vector2 at)
    {
        Input.SetTouch(0, at, phase);
        Engine.Frame();
    }

    /// <summary>A finger goes down, moves there in steps, and lifts unless told to stay.</summary>
    public static void Swipe(Vector2 from, Vector2 to, int steps = 5, bool lift = true)
    {
        Touch(TouchPhase.Began, from);
        for (int i = 1; i <= steps; i++) Touch(TouchPhase.Moved, from + (to - from) * (i / (float)steps));
        if (lift) Touch(TouchPhase.Ended, to);
    }

    /// <summary>Two fingers about the screen's middle, moving from one gap between them to another.</summary>
    public static void Pinch(float fromGap, float toGap, int steps = 5)
    {
        var mid = new Vector2(Screen.width / 2f, Screen.height / 2f);
        for (int i = 0; i <= steps + 1; i++)
        {
            float gap = fromGap + (toGap - fromGap) * Math.Min(i, steps) / steps;
            var phase = i == 0 ? TouchPhase.Began : i <= steps ? TouchPhase.Moved : TouchPhase.Ended;
            Input.SetTouch(0, mid - new Vector2(gap / 2, 0), phase);
            Input.SetTouch(1, mid + new Vector2(gap / 2, 0), phase);
            Engine.Frame();
        }
    }

    /// <summary>A straight move cut into equal steps, one a frame.</summary>
    public static Vector2[] Steps(Vector2 delta, int count = 5)
    {
        return Enumerable.Repeat(delta * (1f / count), count).ToArray();
    }

    /// <summary>
    /// A drag on a UI object as the event system hands it on: the finger goes down on it and makes the moves,
    /// one a frame; begin (on the first move), drag and end go to every handler on the nearest object (itself or
    /// a parent) that has one.
    /// </summary>
    public static void UiDrag(GameObject target, params Vector2[] moves)
    {
        var pos = ScreenPoint(target);
        var data = new PointerEventData(EventSystem.current) { pointerDrag = HandlerObject<IDragHandler>(target) ?? target };
        Touch(TouchPhase.Began, pos);
        for (int i = 0; i < moves.Length; i++)
        {
            pos += moves[i];
            data.delta = moves[i];
            if (i == 0) Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            Send<IDragHandler>(target, h => h.OnDrag(data));
            Touch(TouchPhase.Moved, pos);
        }
        Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
        Touch(TouchPhase.Ended, pos);
    }

    private static GameObject HandlerObject<T>(GameObject target)
    {
        for (var t = target.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<T>() != null) return t.gameObject;
        }
        return null;
    }

    private static void Send<T>(GameObject target, Action<T> call)
    {
        var go = HandlerObject<T>(target);
        if (go == null) return;
        foreach (var handler in Object.FindObjectsOfType(typeof(Component)).Where(c => ((Component)c).gameObject == go).OfType<T>())
            call(handler);
    }

    /// <summary>
    /// A scene button: calls the public handler of that name that a Unity Button would call, on the first active
    /// behaviour that has one; an argument names an object (for a component parameter) or is a plain value.
    /// </summary>
    public static void Button(string handler, params string[] args)
    {
        foreach (var c in Object.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            var m = c.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance);
            if (m == null || m.GetParameters().Length != args.Length) continue;
            var values = m.GetParameters().Select((p, i) => typeof(Component).IsAssignableFrom(p.ParameterType)
                ? GameObject.Find(args[i]).GetComponent(p.ParameterType)
                : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            try
            {
                m.Invoke(c, values);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            Engine.Frame();
            return;
        }
        throw new ArgumentException("No scene button calls " + handler);
    }

    /// <summary>Holds a QR code of the text up to the rear camera, as a 640x480 picture.</summary>
    public static void ShowQr(string text)
    {
        var writer = new BarcodeWriterPixelData
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new EncodingOptions { Width = 640, Height = 480, Margin = 2 }
        };
        var data = writer.Write(text);
        var pixels = new Color32[data.Width * data.Height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = new Color32(data.Pixels[i * 4 + 2], data.Pixels[i * 4 + 1], data.Pixels[i * 4], data.Pixels[i * 4 + 3]);
        var picture = new Texture2D(data.Width, data.Height);
        picture.SetPixels32(pixels);
        DeviceCamera.RearCamera.View = picture;
    }

    /// <summary>A Lua chunk run in the app's Lua state, as a screen runs it.</summary>
    public static void Lua(string chunk)
    {
        GameManager.Lua.DoString(chunk);
        Engine.Frame();
    }
}
