/*
 * Runs a portrait QR scanner on the rear camera through NatCam and ZXing. Awake forces portrait,
 * stores the screen size in GameData and subscribes the camera callbacks. SetCamTexture must then
 * supply the RawImage, reader and buffer texture. After CameraPlay sets Scanning, Update allows
 * one decode per interval, and StartScan passes decoded text to SendResult, which either loads the
 * main scene or resumes scanning.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using NatCamU.Core;
using NatCamU.Core.Utilities;
using ZXing;
using ZXing.QrCode;
using LuaFramework;

public class CodeScanner : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by Instance; Instance returns null when no CodeScanner exists in the scene.
    /// </summary>
    private static CodeScanner instance;

    public ResolutionPreset PreviewResolution = ResolutionPreset.Medium;//分辨率   
    public ResolutionPreset PhotoResolution = ResolutionPreset.Highest; //拍照分辨率
    public FrameratePreset Framerate = FrameratePreset.Default;         //帧数

    public static CodeScanner Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(CodeScanner)) as CodeScanner;
            }
            return instance;
        }
    }

    public Facing Facing;
    private IBarcodeReader barcodeReader;
    private RawImage rawImage;
    private RectTransform rawRect;
    private Texture2D tex2D;

    /// <summary>
    /// Seconds between decode attempts, which is about 90 frames at 60 fps.
    /// </summary>
    private float intervalTime = 1.5f;
    private float elapsedTime;

    private enum ScanState
    {
        None,
        Scanning,
        Result
    }

    /// <summary>
    /// Starts as None, so nothing is decoded until CameraPlay or SendResult sets Scanning.
    /// </summary>
    private ScanState scanState;


    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;

        // The change may not have taken effect yet, so the longer side is stored as the height.
        GameData.Instance.PortraitHight = Mathf.Max(Screen.width, Screen.height);
        GameData.Instance.PortraitWidth = Mathf.Min(Screen.width, Screen.height);
        NatCamInit();
    }


    void Update()
    {       
        if (scanState == ScanState.Scanning)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > intervalTime)
            {
                elapsedTime = 0;
                if (NatCam.IsPlaying)
                {
                    StartScan();
                }
            }
        }
    }

    public void CameraPause()
    {
        if (NatCam.IsPlaying)
        {
            NatCam.Pause();
            scanState = ScanState.None;
            elapsedTime = 0;
        }
    }

    public void CameraPlay()
    {
        if (!NatCam.IsPlaying)
        {
            NatCam.Play();
            scanState = ScanState.Scanning;
            elapsedTime = 0;
        }
    }

    /// <summary>
    /// Must run before scanning starts, because barcodeReader and tex2D are only created here;
    /// without them Decode throws and the exception is only logged.
    /// </summary>
    public void SetCamTexture(RectTransform rt)
    {
        rawRect = rt;
        rawImage = rt.GetComponent<RawImage>();

        barcodeReader = new BarcodeReader();

        int width = (int)rawRect.rect.width;
        int height = (int)rawRect.rect.height;
        tex2D = new Texture2D(width, height);
    }

    //NatCam初始化
    void NatCamInit()
    {
        NatCam.Camera = DeviceCamera.RearCamera;
        // Without a rear camera the callbacks are never subscribed, and OnEnable skips them for
        // the same reason.
        if (!NatCam.Camera)
        {
            Utilities.LogError("Active camera is null. Consider changing the facing of the camera");
            return;
        }
        NatCam.Camera.SetPreviewResolution(PreviewResolution);
        NatCam.Camera.SetFramerate(Framerate);

        NatCam.OnStart += OnStart;
        NatCam.OnFrame += OnFrame;   
    }

    void StartScan()
    {
        try
        {
            if (scanState == ScanState.Scanning)
            {
                NatCam.PreviewFrame(ref tex2D);

                // ZXing库解码二维码
                var result = barcodeReader.Decode(tex2D.GetPixels32(), NatCam.Preview.width, NatCam.Preview.height);
                if (result != null)
                {
                    // Set to Result before SendResult so that no further decode starts meanwhile;
                    // SendResult then moves the state to None or back to Scanning.
                    scanState = ScanState.Result;
                    SendResult(result.Text);

                    Debug.Log("DECODED TEXT FROM QR: " + result.Text);
                }

            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    //发送结果
    public void SendResult(string res)
    {
        // An accepted code stops scanning, loads MainScene through the Lua Game.AsyncLoadScene
        // call, stores the text as GameData.CurrentKey and switches to landscape; any other text
        // resumes scanning at the next interval.
        if (GameData.Instance.ListContain(res))
        {

            Util.CallMethod("Game", "AsyncLoadScene", new object[] { "MainScene" });

            scanState = ScanState.None;

            GameData.CurrentKey = res;

            MyGameManager.Instance.ChangeScreenToLandscape();
        }
        else
        {
            scanState = ScanState.Scanning;
        }
    }

    //开始的时候
    public virtual void OnStart()
    {
        if (rawImage != null)
        {
            // Set the texture
            rawImage.texture = NatCam.Preview;

            // Fit the preview
            var fitter = rawImage.GetComponent<AspectRatioFitter>();
            // A 1280x720 preview gives about 1.78; the float cast avoids integer division.
            fitter.aspectRatio = NatCam.Preview.width / (float)NatCam.Preview.height;
        }
        else
        {
            Utilities.LogError("Preview RawImage has not been set");
        }
    }

    /// <summary>判断</summary>
    [CoreDoc(78)]
    [CoreCode(17)]
    public virtual void OnFrame()
    {
    }

    protected virtual void OnEnable()
    {
        // Restores what OnDisable removed; removing first keeps Awake's subscription single.
        if (!NatCam.Camera) return;
        NatCam.OnStart -= OnStart;
        NatCam.OnStart += OnStart;
        NatCam.OnFrame -= OnFrame;
        NatCam.OnFrame += OnFrame;
    }

    protected virtual void OnDisable()
    {
        NatCam.OnStart -= OnStart;
        NatCam.OnFrame -= OnFrame;
    }
    
}
