// Stand-in for the NatCam device camera plug-in (the phone's camera is not rebuilt): what the rear camera sees is
// a picture the host holds up; while playing, the preview is that picture at the chosen preview resolution.
using System;
using NatCamU.Core.Utilities;
using UnityEngine;

namespace NatCamU.Core
{
    public static class NatCam
    {
        private static PreviewDriver runner;

        public static DeviceCamera Camera { get; set; }
        public static bool IsPlaying { get; private set; }

        /// <summary>The current preview frame; null until the camera has played.</summary>
        public static Texture Preview { get { return PreviewTexture; } }

        internal static Texture2D PreviewTexture { get; set; }

        public static event PreviewCallback OnStart;
        public static event PreviewCallback OnFrame;

        /// <summary>Starts the preview; OnStart follows on the next frame, then OnFrame at the camera's frame rate.</summary>
        public static void Play()
        {
            if (!Camera)
            {
                Utilities.Utilities.LogError("Cannot play preview because there is no active camera");
                return;
            }
            if (!runner)
            {
                var go = new GameObject("NatCam");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<PreviewDriver>();
            }
            runner.started = false;
            IsPlaying = true;
        }

        public static void Pause()
        {
            IsPlaying = false;
        }

        /// <summary>Copies the preview into the texture, replacing it when its size differs.</summary>
        public static bool PreviewFrame(ref Texture2D frame)
        {
            if (PreviewTexture == null) return false;
            if (frame == null || frame.width != PreviewTexture.width || frame.height != PreviewTexture.height)
                frame = new Texture2D(PreviewTexture.width, PreviewTexture.height);
            frame.SetPixels32(PreviewTexture.GetPixels32());
            return true;
        }

        internal static void Started() { OnStart?.Invoke(); }

        internal static void Framed() { OnFrame?.Invoke(); }
    }

    public class DeviceCamera
    {
        /// <summary>Host: the device's rear camera, null when it has none.</summary>
        public static DeviceCamera RearCamera { get; set; }

        /// <summary>Host: the picture the camera sees.</summary>
        public Texture2D View { get; set; }

        internal int previewWidth = 640;
        internal int previewHeight = 480;
        internal int framerate = (int)FrameratePreset.Default;

        public static implicit operator bool(DeviceCamera camera) { return camera != null; }

        public void SetPreviewResolution(ResolutionPreset preset)
        {
            switch (preset)
            {
                case ResolutionPreset.HD: previewWidth = 1280; previewHeight = 720; break;
                case ResolutionPreset.FullHD:
                case ResolutionPreset.Highest: previewWidth = 1920; previewHeight = 1080; break;
                case ResolutionPreset.Medium: previewWidth = 640; previewHeight = 480; break;
                default: previewWidth = 320; previewHeight = 240; break;
            }
        }

        public void SetFramerate(FrameratePreset preset) { framerate = (int)preset; }

        /// <summary>The view scaled to the preview resolution, nearest pixel.</summary>
        internal Color32[] Capture()
        {
            var dst = new Color32[previewWidth * previewHeight];
            if (View == null) return dst;
            var src = View.GetPixels32();
            for (int y = 0; y < previewHeight; y++)
            {
                for (int x = 0; x < previewWidth; x++)
                    dst[y * previewWidth + x] = src[y * View.height / previewHeight * View.width + x * View.width / previewWidth];
            }
            return dst;
        }
    }

    /// <summary>Drives the preview each frame, as the plug-in's own hidden behaviour does.</summary>
    internal class PreviewDriver : MonoBehaviour
    {
        internal bool started;
        private float sinceFrame;

        private void Update()
        {
            var cam = NatCam.Camera;
            if (!NatCam.IsPlaying || !cam) return;
            sinceFrame += Time.deltaTime;
            if (started && sinceFrame < 1f / cam.framerate) return;
            sinceFrame = 0;
            if (NatCam.PreviewTexture == null || NatCam.PreviewTexture.width != cam.previewWidth || NatCam.PreviewTexture.height != cam.previewHeight)
                NatCam.PreviewTexture = new Texture2D(cam.previewWidth, cam.previewHeight);
            NatCam.PreviewTexture.SetPixels32(cam.Capture());
            if (!started)
            {
                started = true;
                NatCam.Started();
            }
            NatCam.Framed();
        }
    }
}

namespace NatCamU.Core.Utilities
{
    public static class Utilities
    {
        public static void LogError(string log) { Debug.LogError("NatCam Error: " + log); }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class CoreDocAttribute : Attribute
    {
        public CoreDocAttribute(int index) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class CoreCodeAttribute : Attribute
    {
        public CoreCodeAttribute(int index) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExtDocAttribute : Attribute
    {
        public ExtDocAttribute(int index) { }
    }
}
