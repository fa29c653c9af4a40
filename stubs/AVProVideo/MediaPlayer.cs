// Stand-in for the AVPro Video plug-in (its decoders are not available outside Unity; nothing is drawn): the player
// fetches a clip in the stand-in's text form "<seconds> <width> <height>" and raises the plug-in's events as a
// real player would, over the following frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode
    {
        None = 0,
        LoadFailed = 100
    }

    public interface IMediaControl
    {
        void Play();
    }

    public class MediaPlayerEvent
    {
        public enum EventType
        {
            ReadyToPlay,
            FirstFrameReady,
            FinishedPlaying,
            Error
        }

        private readonly List<Action<MediaPlayer, EventType, ErrorCode>> listeners = new List<Action<MediaPlayer, EventType, ErrorCode>>();

        public void AddListener(Action<MediaPlayer, EventType, ErrorCode> call) { listeners.Add(call); }

        internal void Invoke(MediaPlayer mp, EventType et, ErrorCode code)
        {
            foreach (var l in listeners.ToArray()) l(mp, et, code);
        }
    }

    public class MediaPlayer : MonoBehaviour, IMediaControl
    {
        public enum FileLocation
        {
            AbsolutePathOrURL
        }

        private UnityWebRequest loading;
        private bool autoPlay;
        private bool firstFramePending;
        private bool playing;
        private double length;
        private double time;

        public MediaPlayerEvent Events { get; } = new MediaPlayerEvent();

        /// <summary>Null until a video is open.</summary>
        public IMediaControl Control { get { return Frame == null ? null : this; } }

        internal Texture2D Frame { get; private set; }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            CloseVideo();
            this.autoPlay = autoPlay;
            loading = UnityWebRequest.Get(path);
            loading.SendWebRequest();
            return true;
        }

        public void Play() { playing = Frame != null; }

        public void Pause() { playing = false; }

        public void Stop()
        {
            playing = false;
            time = 0;
        }

        public void CloseVideo()
        {
            Stop();
            loading = null;
            Frame = null;
        }

        private void Update()
        {
            if (loading != null && loading.isDone)
            {
                var clip = loading.error == null ? loading.downloadHandler.text.Split(' ') : new string[0];
                loading = null;
                if (clip.Length < 3)
                {
                    Events.Invoke(this, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                    return;
                }
                length = double.Parse(clip[0], CultureInfo.InvariantCulture);
                Frame = new Texture2D(int.Parse(clip[1]), int.Parse(clip[2]));
                firstFramePending = true;
                playing = autoPlay;
                Events.Invoke(this, MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
                return;
            }
            if (firstFramePending)
            {
                firstFramePending = false;
                Events.Invoke(this, MediaPlayerEvent.EventType.FirstFrameReady, ErrorCode.None);
            }
            if (!playing) return;
            time += Time.deltaTime;
            if (time < length) return;
            Stop();
            Events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
        }
    }

    /// <summary>Shows the player's frame on a UI rect, or the default texture until there is one.</summary>
    public class DisplayUGUI : MaskableGraphic
    {
        public MediaPlayer CurrentMediaPlayer;
        /// <summary>
        /// This stub stores _scaleMode but never reads it, so the frame is not fitted to the rect.
        /// AVPro's DisplayUGUI fits the frame according to this mode.
        /// </summary>
        public ScaleMode _scaleMode;
        public bool _noDefaultDisplay;
        public Texture _defaultTexture;

        public override Texture mainTexture
        {
            get
            {
                if (CurrentMediaPlayer != null && CurrentMediaPlayer.Frame != null) return CurrentMediaPlayer.Frame;
                return _noDefaultDisplay ? null : _defaultTexture;
            }
        }
    }
}
