/*
 * Drives one VideoPlayer that streams from a URL into a RawImage, with audio routed through an
 * AudioSource on the same object. ModuleInit must run before any playback call, because it finds
 * the child named VideoPlayer, wires the audio and the output image, and hooks end-of-clip
 * detection. PlayCurrentVideo prepares a new URL in a coroutine. It raises OnPreparing, then
 * OnPrepared once the clip is ready, and then starts playback. OnVideoOver fires whenever the end
 * of the clip is reached.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoManager : MonoBehaviour
{
    private static VideoManager instance;

    private RawImage m_Image;
    private AudioSource m_AudioSource;
    private VideoPlayer m_VideoPlayer;

    public static VideoManager Instance
    {
        get
        {
            // Searches the scene when the cached reference is null or destroyed; Unity's object
            // bool test covers both cases.
            if (!instance)
                instance = FindObjectOfType<VideoManager>();
            return instance;
        }
    }

    private System.Action onPreparing;
    private System.Action onPrepared;
    private System.Action onVideoOver;

    public event System.Action OnPreparing
    {
        add
        {
            // Removing the handler before adding it keeps each handler subscribed at most once, so
            // repeated adds never make it fire twice. The other two events follow the same rule.
            onPreparing -= value;
            onPreparing += value;
        }
        remove { onPreparing -= value; }
    }

    public event System.Action OnPrepared
    {
        add
        {
            onPrepared -= value;
            onPrepared += value;
        }
        remove { onPrepared -= value; }
    }

    public event System.Action OnVideoOver
    {
        add
        {
            onVideoOver -= value;
            onVideoOver += value;
        }
        remove { onVideoOver -= value; }
    }

    public void ModuleInit(Transform tr)
    {
        // transform.Find only looks at direct children, so the player must be on a child named
        // exactly VideoPlayer. The RawImage is taken from tr instead.
        Transform target = transform.Find("VideoPlayer");

        m_VideoPlayer = target.GetComponent<VideoPlayer>();
        m_AudioSource = target.GetComponent<AudioSource>();
        m_VideoPlayer.playOnAwake = false;
        m_AudioSource.playOnAwake = false;

        m_Image = tr.GetComponent<RawImage>();

        m_VideoPlayer.source = VideoSource.Url;
        m_VideoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        m_VideoPlayer.controlledAudioTrackCount = 1;
        m_VideoPlayer.EnableAudioTrack(0, true);
        m_VideoPlayer.SetTargetAudioSource(0, m_AudioSource);

        m_Image.texture = m_VideoPlayer.texture;

        // Remove-then-add keeps CheckOver hooked only once if ModuleInit runs again.
        m_VideoPlayer.loopPointReached -= CheckOver;
        m_VideoPlayer.loopPointReached += CheckOver;
    }

    public void PlayCurrentVideo(string url)
    {
        StartCoroutine(PlayCurrentVideoEnum(url));
    }

    IEnumerator PlayCurrentVideoEnum(string url)
    {
        m_VideoPlayer.url = url;
        m_VideoPlayer.Prepare();

        if (onPreparing != null)
            onPreparing();

        while (!m_VideoPlayer.isPrepared)
        {
            yield return null;
        }
        // The image is assigned again after preparation, because the texture read in ModuleInit,
        // before any clip was prepared, may not be the one the player renders to.
        m_Image.texture = m_VideoPlayer.texture;

        if (onPrepared != null)
            onPrepared();

        m_VideoPlayer.Play();
    }

    public void PrepareVideo()
    {
        m_VideoPlayer.Prepare();
    }

    public void PlayVideo()
    {
        m_VideoPlayer.Play();
    }

    public void PauseVideo()
    {
        m_VideoPlayer.Pause();
    }

    public void ResetVideo()
    {
        // This only seeks to the start; whether the video plays or stays paused is unchanged.
        m_VideoPlayer.time = 0;
    }

    public void StopVideo()
    {
        m_VideoPlayer.Stop();
    }

    public void ClearCache()
    {
        m_Image.texture = null;
    }

    /// <summary>
    /// Raised by loopPointReached at the end of the clip, so it also fires on each pass when the
    /// player loops.
    /// </summary>
    void CheckOver(VideoPlayer vp)
    {
        if (onVideoOver == null)
            return;

        onVideoOver();
    }
}
