/*
 * Wraps the MediaPlayer component on the same GameObject so other code, including Lua UI scripts,
 * can open a URL, control playback and show the video in a UI element. Awake caches the player and
 * subscribes OnVideoEvent, so every other method relies on Awake having run first. SetCurrentUrl
 * opens the media and raises OnPreparing. The player's ReadyToPlay event then raises OnPrepared
 * and starts playback, and FinishedPlaying raises OnFinishedPlaying.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 视频播放处理
/// </summary>
public class AvproVideoManager : MonoBehaviour
{
    private static AvproVideoManager instance;

    /// <summary>
    /// Found in the scene on first access and cached; if no AvproVideoManager exists it returns
    /// null, and the lookup repeats on the next access.
    /// </summary>
    public static AvproVideoManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<AvproVideoManager>();
            }
            return instance;
        }
    }

    #region Event

    private System.Action OnPreparingHandler;
    public event System.Action OnPreparing
    {
        add
        {
            // Removing before adding keeps a handler subscribed at most once, so subscribing the
            // same delegate twice still gives one callback per event.
            this.OnPreparingHandler -= value;
            this.OnPreparingHandler += value;
        }
        remove
        {
            this.OnPreparingHandler -= value;
        }
    }

    private System.Action OnPreparedHandler;
    public event System.Action OnPrepared
    {
        add
        {
            this.OnPreparedHandler -= value;
            this.OnPreparedHandler += value;
        }
        remove
        {
            this.OnPreparedHandler -= value;
        }
    }

    private System.Action OnFinishedPlayingHandler;
    public event System.Action OnFinishedPlaying
    {
        add
        {
            this.OnFinishedPlayingHandler -= value;
            this.OnFinishedPlayingHandler += value;
        }
        remove
        {
            this.OnFinishedPlayingHandler -= value;
        }
    }

    #endregion

    private MediaPlayer m_MediaPlayer;

    private void Awake()
    {
        m_MediaPlayer = gameObject.GetComponent<MediaPlayer>();
        m_MediaPlayer.Events.AddListener(OnVideoEvent);
    }

    public void SetCurrentUrl(string url)
    {
        // Opened without autoplay (last argument false); playback begins in OnVideoEvent once
        // ReadyToPlay arrives.
        m_MediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, url, false);
        if (this.OnPreparingHandler != null) { this.OnPreparingHandler(); }
    }

    public void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.ReadyToPlay:
                if (this.OnPreparedHandler != null) { this.OnPreparedHandler(); }
                // OnPrepared listeners run before playback is started, so they can set up UI while
                // the first frames are pending.
                mp.Control.Play();
                break;

            case MediaPlayerEvent.EventType.FirstFrameReady:
                Debug.Log("First frame ready");
                break;

            case MediaPlayerEvent.EventType.FinishedPlaying:
                if (this.OnFinishedPlayingHandler != null) { this.OnFinishedPlayingHandler(); }
                break;
        }
        Debug.Log("Event: " + et.ToString());
    }

    /// <summary>
    /// 设置为ugui显示到rawimage上
    /// </summary>
    public void SetDisplayImage(RectTransform rt, RectTransform defaultTex)
    {
        // Each call adds another DisplayUGUI component to rt, bound to this manager's player and
        // scaled to fit.
        var dp = rt.gameObject.AddComponent<DisplayUGUI>();
        dp.CurrentMediaPlayer = m_MediaPlayer;
        dp.raycastTarget = true;
        dp._scaleMode = UnityEngine.ScaleMode.ScaleToFit;
        dp._noDefaultDisplay = false;
        // The placeholder texture is taken from defaultTex's Image, so defaultTex must carry an
        // Image; its GameObject is destroyed afterwards and can't be used again.
        Texture logo = defaultTex.GetComponent<Image>().mainTexture;
        dp._defaultTexture = logo;
        Destroy(defaultTex.gameObject);
    }

    #region ButtonOpreater

    /// <summary>
    /// lua界面里面调用
    /// </summary>
    public void PlayVideo()
    {
        m_MediaPlayer.Play();
    }

    /// <summary>
    /// lua里面调用
    /// </summary>
    public void PauseVideo()
    {
        m_MediaPlayer.Pause();
    }

    /// <summary>
    /// lua里面调用
    /// </summary>
    public void StopVideo()
    {
        m_MediaPlayer.Stop();
    }

    /// <summary>
    /// lua里面调用
    /// </summary>
    public void ClearCache()
    {
        m_MediaPlayer.Stop();
        // After closing, the player has no media until SetCurrentUrl opens one again.
        m_MediaPlayer.CloseVideo();
    }
    #endregion
}
