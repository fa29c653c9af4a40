// Stand-in for the Unity engine's video player and audio source (the engine and its decoders are not available
// outside Unity; nothing is drawn or heard). A clip is the stand-in's own text form: "<seconds> <width> <height>".
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool playOnAwake { get; set; } = true;
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        Url = 1
    }

    public enum VideoAudioOutputMode
    {
        AudioSource = 1
    }

    /// <summary>Prepare fetches the clip at url; once prepared it has a frame texture, and playing runs its time to the end.</summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private readonly Dictionary<ushort, bool> audioTracks = new Dictionary<ushort, bool>();
        private readonly Dictionary<ushort, AudioSource> audioTargets = new Dictionary<ushort, AudioSource>();
        private UnityWebRequest loading;
        private bool playWhenPrepared;

        public event EventHandler loopPointReached;

        public bool playOnAwake { get; set; } = true;
        public VideoSource source { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public ushort controlledAudioTrackCount { get; set; }
        public string url { get; set; }
        public Texture texture { get; private set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public double time { get; set; }
        public double length { get; private set; }

        public void EnableAudioTrack(ushort trackIndex, bool enabled) { audioTracks[trackIndex] = enabled; }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { audioTargets[trackIndex] = source; }

        public void Prepare()
        {
            if (isPrepared || loading != null) return;
            loading = UnityWebRequest.Get(url);
            loading.SendWebRequest();
        }

        public void Play()
        {
            playWhenPrepared = !isPrepared;
            isPlaying = isPrepared;
            Prepare();
        }

        public void Pause()
        {
            isPlaying = playWhenPrepared = false;
        }

        /// <summary>Stops and lets the clip go: it must be prepared again.</summary>
        public void Stop()
        {
            isPlaying = isPrepared = playWhenPrepared = false;
            time = 0;
            texture = null;
        }

        private void Update()
        {
            if (loading != null && loading.isDone)
            {
                var clip = loading.error == null ? loading.downloadHandler.text.Split(' ') : null;
                loading = null;
                if (clip == null || clip.Length < 3)
                {
                    Debug.LogError("VideoPlayer cannot play url " + url);
                    return;
                }
                length = double.Parse(clip[0], CultureInfo.InvariantCulture);
                texture = new Texture2D(int.Parse(clip[1]), int.Parse(clip[2]));
                isPrepared = true;
                isPlaying = playWhenPrepared;
            }
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < length) return;
            isPlaying = false;
            time = 0;
            loopPointReached?.Invoke(this);
        }
    }
}
