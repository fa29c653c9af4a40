// Stand-in for the Unity engine's device side (the engine and the phone are not available outside Unity): Input,
// Screen, Application, SystemInfo, and a Camera with an orthographic projection along +z and sphere-only Physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>What the host's fingers and keys did before this frame; the mouse follows the first touch.</summary>
    public static class Input
    {
        private static readonly List<Touch> touches = new List<Touch>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Vector3 lastPointer;

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        public static Vector3 mousePosition { get { return touches.Count > 0 ? (Vector3)touches[0].position : lastPointer; } }

        /// <summary>
        /// This stub ignores the button number, and every button follows the first touch. In Unity,
        /// 0, 1 and 2 are separate mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return First(TouchPhase.Began); }

        public static bool GetMouseButtonUp(int button) { return First(TouchPhase.Ended); }

        public static bool GetMouseButton(int button) { return touches.Count > 0 && !First(TouchPhase.Ended); }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>"Mouse X" and "Mouse Y" give the first touch's movement this frame.</summary>
        public static float GetAxis(string axis)
        {
            if (touches.Count == 0) return 0;
            // This stub gives the raw pixel movement, and 0 for any other axis name. Unity scales
            // mouse movement by the axis sensitivity and throws for an axis that is not set up.
            return axis == "Mouse X" ? touches[0].deltaPosition.x : axis == "Mouse Y" ? touches[0].deltaPosition.y : 0;
        }

        private static bool First(TouchPhase phase) { return touches.Count > 0 && touches[0].phase == phase; }

        /// <summary>Host: a finger goes down (Began), moves (Moved) or lifts (Ended) before the next frame.</summary>
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = touches.FindIndex(t => t.fingerId == fingerId);
            var touch = new Touch { fingerId = fingerId, position = position, phase = phase };
            if (i < 0)
            {
                touches.Add(touch);
                return;
            }
            touch.deltaPosition = position - touches[i].position;
            touches[i] = touch;
        }

        /// <summary>Host: a key goes down before the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            if (touches.Count > 0) lastPointer = touches[0].position;
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
            {
                var t = touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touches[i] = t;
            }
            keysDown.Clear();
        }

        internal static void Clear()
        {
            touches.Clear();
            keysDown.Clear();
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3
    }

    public struct Resolution
    {
        public int refreshRate;
    }

    public static class Screen
    {
        private static ScreenOrientation current = ScreenOrientation.Portrait;

        public static int width { get; internal set; }
        public static int height { get; internal set; }

        /// <summary>Portrait makes the screen taller than wide, landscape wider than tall.</summary>
        public static ScreenOrientation orientation
        {
            get { return current; }
            set
            {
                current = value;
                if ((value == ScreenOrientation.Portrait) == (width > height))
                {
                    int w = width;
                    width = height;
                    height = w;
                }
            }
        }

        public static Resolution currentResolution
        {
            // This stub always reports 60, unlike Unity, which reports the device's own refresh
            // rate.
            get { return new Resolution { refreshRate = 60 }; }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get; internal set; }

        /// <summary>Host: true once the app asked to quit.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit() { quitRequested = true; }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled sphere of an active object that a ray along +z passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // Unlike Unity, this stub tests only sphere colliders and always casts along +z. It
            // also ignores the object's scale on the radius and fills only transform in the hit.
            hit = default(RaycastHit);
            float best = float.MaxValue;
            foreach (var go in Engine.objects.Where(o => o.activeInHierarchy).ToArray())
            {
                foreach (var s in go.components.OfType<SphereCollider>())
                {
                    if (!s.enabled) continue;
                    var c = s.transform.position;
                    float dx = c.x - ray.origin.x, dy = c.y - ray.origin.y, d2 = dx * dx + dy * dy;
                    if (d2 > s.radius * s.radius || c.z + s.radius < ray.origin.z) continue;
                    float distance = System.Math.Max(0, c.z - ray.origin.z - (float)System.Math.Sqrt(s.radius * s.radius - d2));
                    if (distance >= best) continue;
                    best = distance;
                    hit = new RaycastHit { transform = s.transform };
                }
            }
            return best < float.MaxValue;
        }
    }

    /// <summary>Orthographic along +z from the camera's position, 100 pixels a unit, the position at the screen's centre.</summary>
    public class Camera : Behaviour
    {
        private const float PixelsPerUnit = 100;

        public static Camera main
        {
            get
            {
                // In this stub, any enabled camera on an active object counts. Unity's Camera.main
                // returns only a camera tagged MainCamera.
                return Engine.objects.Where(o => o.activeInHierarchy)
                    .SelectMany(o => o.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit + c.x, (p.y - Screen.height / 2f) / PixelsPerUnit + c.y, p.z + c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray { origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0)) };
        }
    }
}
