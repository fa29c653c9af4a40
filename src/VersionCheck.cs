/*
 * Runs a startup check that compares the bundled version string with the server's Android client
 * version and, when they differ, offers to download and install a new APK. Awake reads the local
 * version and starts ServerVersion, which either shows the select panel or fades out the waiting
 * panel. UI buttons then call ComfirmDownload to download and install, EnterScene to load
 * LoginScene once Lua is ready, or UIQuitApp. Installation goes to Android through JNI, with the
 * path chosen by API level, and flags let OnApplicationPause quit when the app resumes.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using System.Text.RegularExpressions;
using System.Linq;
using LuaInterface;

public class VersionCheck:MonoBehaviour
{
    /// <summary>
    /// Kept as a field so the plugin object stays referenced after InstallAppNative returns.
    /// </summary>
    private AndroidJavaObject installer;

    private LuaFramework.Main m_LuaMain;
    public RectTransform WaitingPanel;//等待界面
    public RectTransform DownloadingPanel;//下载界面
    public RectTransform SelectPanel;//选择界面 
    public RectTransform LoadingPanel;//加载界面 
    public UnityEngine.UI.Text BytesShow;//已下载比例
    public UnityEngine.UI.Image FillImage;//进度条

    private string apkUrl;
    private string apkName;
    /// <summary>
    /// Set once the native installer has been launched.
    /// </summary>
    private bool hasApplicationJump; //程序是否进入后台
    /// <summary>
    /// Set before any install attempt; once true, the next resume quits the app.
    /// </summary>
    private bool hasInstallShow;

    private string testServer = "http://192.168.10.32/MobileClient/GetVersion";
    private string server = "http://updates.example/MobileClient/GetVersion";
    private void Awake()
    {
        // Hidden until the user confirms a download in ComfirmDownload.
        DownloadingPanel.gameObject.SetActive(false);
        CurrentVersionCheck();
    }

    private void CurrentVersionCheck()
    {
        // Expects a TextAsset at Resources/Data/LocalData holding JSON with a Version field; if
        // the asset is missing, this throws before any request is made.
        var dataAsset = Resources.Load<TextAsset>("Data/LocalData");
         LocalDataInfo currentJsData = JsonUtility.FromJson<LocalDataInfo>(dataAsset.text);
         var currentVersion = currentJsData.Version;
         StartCoroutine(ServerVersion(currentVersion));
    }

    private System.Collections.IEnumerator ServerVersion(string localVersion)
    {
        string lowerVersion = localVersion.ToLower();
        string serverUrl;
        // A version containing "beta" or "test" in any letter case, such as "1.2.0-Beta", queries
        // the test server; any other version queries the production server.
        if (lowerVersion.Contains("beta") || lowerVersion.Contains("test"))
        {
            serverUrl = testServer;
        }
        else
        {
            serverUrl = server;
        }

        using (UnityWebRequest webRequest = UnityWebRequest.Get(serverUrl))
        {
            yield return webRequest.SendWebRequest();
            // On a network or HTTP error only a log line is written, and the waiting panel stays
            // visible.
            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.Log(": Error: " + webRequest.error);
            }
            else 
            {
                string dataText = webRequest.downloadHandler.text;

                ServerDataInfo jsData =  JsonUtility.FromJson<ServerDataInfo>(dataText);
                var serverVersion = jsData.data.AndroidClientVersion;

                // Any textual difference counts as an update, including an older server version;
                // "1.0" and "1.0.0" differ.
                if (!string.Equals(localVersion, serverVersion))
                {

                    // Server version "1.3.0" gives the local file name "cpsc.V1.3.0.apk" used by
                    // DownloadApk.
                    apkName = "cpsc.V" + serverVersion + ".apk";
                    apkUrl = jsData.data.AndroidApkUrl;
                    WaitingPanel.gameObject.SetActive(false);
                    // The select panel's parent is activated too, so the panel shows even if its
                    // parent starts inactive.
                    SelectPanel.transform.parent.gameObject.SetActive(true);
                    SelectPanel.gameObject.SetActive(true);
                }
                else
                {
                    // With matching versions it waits half a second, then lowers the CanvasGroup
                    // alpha at 1/0.75 ≈ 1.33 per second, fading from 1 to 0 in about 0.75 s. It
                    // then deactivates the panel, so WaitingPanel needs a CanvasGroup.
                    yield return new WaitForSeconds(0.5f);
                    var wp = WaitingPanel.GetComponent<CanvasGroup>();
                    float time = 0.75f;
                    float speed = 1f / time;
                    while (wp.alpha > 0)
                    {
                        wp.alpha -= Time.deltaTime * speed;
                        yield return null;
                    }
                    WaitingPanel.gameObject.SetActive(false);
                }
            }
        }
    }

    private System.Collections.IEnumerator DownloadApk(string url,string fileName)
    {
        var path = Application.persistentDataPath + "/" + fileName;
        // An existing file at the path is installed without downloading again; its last path
        // segment equals fileName whenever fileName contains no slash.
        if (File.Exists(path))
        {
            var values = path.Split('/');
            if (string.Equals(values.Last(), fileName))
            {
                InstallApp(path);
            }
            else
            {
                File.Delete(path);
            }
        }
        else
        {
            string totalBytes;
            // A HEAD request reads Content-Length first so the label can show the total size; if
            // the header is absent the total shows as 0.0K.
            using (UnityWebRequest webRequest = UnityWebRequest.Head(url))
            {    
                yield return webRequest.SendWebRequest();
                totalBytes = webRequest.GetResponseHeader("Content-Length");
            }
            using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
            {
                // Not yielded on, so the loop below can refresh the UI every frame until isDone.
                webRequest.SendWebRequest();
                while (!webRequest.isDone)
                {
                    float pro = webRequest.downloadProgress;
                    // Sizes are shown in units of 1024 bytes, so 5242880 bytes displays as
                    // 5120.0K, while the fill bar uses downloadProgress from 0 to 1.
                    float tb = float.Parse(totalBytes ?? "0") / 1024;
                    float cb = webRequest.downloadedBytes / 1024f;
                    BytesShow.text = string.Format("{0}K/{1}K", cb.ToString("0.0"), tb.ToString("0.0"));
                    FillImage.fillAmount = pro;
                    yield return new WaitForEndOfFrame();
                }
                if (webRequest.isNetworkError || webRequest.isHttpError)
                {
                    Debug.Log(": Error: " + webRequest.error);
                    yield break;
                }
                // The whole APK is held in memory and then written in one call, replacing any file
                // at the path; on error nothing is written.
                var bytes = webRequest.downloadHandler.data;
                File.WriteAllBytes(path, bytes);
                InstallApp(path);
            }
        }
    }

    private  void InstallAppNative(string apkPath)
    {
        // Passes the current activity, its application context and a java.io.File for the APK to
        // the installer plugin's OpenFile.
        var classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        var context = objActivity.Call<AndroidJavaObject>("getApplicationContext");
        installer = new AndroidJavaObject("com.androidinstallerplugin.installerplugin.AndroidInstaller");
        AndroidJavaObject file = new AndroidJavaObject("java.io.File", apkPath);
        installer.Call("OpenFile", file, objActivity, context);
        hasApplicationJump = true;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // On resume the app quits if an install has been attempted; a pause changes no state.
        if (!pauseStatus)
        {
            if (hasInstallShow)
            {
                Application.Quit();
            }
            else
            {
                return;
            }
        }
        else
        {
            if (!hasApplicationJump)
            {
                return;
            }
        }
    }

    //支持方式
    //1. Native方式   
    private void InstallApp(string apkPath)
    {
        var sysInfo = SystemInfo.operatingSystem;
        // Matches "API-" followed by one or two digits not starting with 0, so "Android OS 8.0.0 /
        // API-26" yields 26; without a match nothing is installed.
        var regex = new Regex(@"API-[1-9]\d{0,1}", RegexOptions.IgnoreCase);

        if (!regex.IsMatch(sysInfo))
        {
            return;
        }

        var values = regex.Match(sysInfo);
        var compareValue = values.Value.Split('-');
        var apiValue = int.Parse(compareValue[1]);
        // Set before the install call, even if that call later fails.
        hasInstallShow = true;
        // Below API 24 a plain file Uri intent is used; every level from 24 up goes through the
        // native plugin.
        if (apiValue < 24)
        {
            InstallAppBelowApi24(apkPath);
        }
        else if (apiValue >= 24 && apiValue < 26)
        {
            InstallAppNative(apkPath);
        }
        else if (apiValue >= 26)
        {
            InstallAppNative(apkPath);
        }
    }

    
    /// <summary>
    /// Builds an ACTION_VIEW intent with a file Uri and the APK MIME type, flagged as a new task,
    /// and starts it from the current activity; Java exceptions surface as C# exceptions and are
    /// only logged.
    /// </summary>
    private void InstallAppBelowApi24(string apkPath)
    {
        try
        {
            var itnt = new AndroidJavaClass("android.content.Intent");
            var sACTION_VIEW = itnt.GetStatic<string>("ACTION_VIEW");
            var FLAG_ACTIVITY_NEW_TASK = itnt.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");
            var intent = new AndroidJavaObject("android.content.Intent",sACTION_VIEW);

            var file = new AndroidJavaObject("java.io.File",apkPath);

            var uri =  new AndroidJavaClass("android.net.Uri");
            var curl = uri.CallStatic<AndroidJavaObject>("fromFile",file);

            intent.Call<AndroidJavaObject>("setDataAndType",curl,"application/vnd.android.package-archive");
            intent.Call<AndroidJavaObject>("addFlags",FLAG_ACTIVITY_NEW_TASK);
            var classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            objActivity.Call("startActivity",intent);
            
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Builds the same intent with a content Uri from FileProvider under the authority "&lt;package
    /// name&gt;.fileprovider" and grants read permission; that provider must be declared in the app
    /// manifest.
    /// </summary>
    private void InstallAppAboveApi24(string apkPath)
    {
        try
        {
            var classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            var context = objActivity.Call<AndroidJavaObject>("getApplicationContext");
            var packageName =  context.Call<string>("getPackageName");
            var authorities = packageName + ".fileprovider";

            var itnt = new AndroidJavaClass("android.content.Intent");
            var sACTION_VIEW = itnt.GetStatic<string>("ACTION_VIEW");
            var installIntent = new AndroidJavaObject("android.content.Intent",sACTION_VIEW);
            var FLAG_ACTIVITY_NEW_TASK = itnt.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");
            var FLAG_GRANT_READ_URI_PERMISSION = itnt.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
            var apkFile = new AndroidJavaObject("java.io.File",apkPath);

            var filePro = new AndroidJavaClass("android.support.v4.content.FileProvider");
            var apkUri = filePro.CallStatic<AndroidJavaObject>("getUriForFile",context,authorities,apkFile);
            installIntent.Call<AndroidJavaObject>("setDataAndType",apkUri,"application/vnd.android.package-archive");
            installIntent.Call<AndroidJavaObject>("addFlags",FLAG_ACTIVITY_NEW_TASK);
            installIntent.Call<AndroidJavaObject>("addFlags",FLAG_GRANT_READ_URI_PERMISSION);
            objActivity.Call("startActivity",installIntent);
            
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Only asks the package manager whether this app may request package installs and logs the
    /// answer.
    /// </summary>
    private void InstallAppAboveApi26(string apkPath)
    {
        try
        {
            var classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            var context = objActivity.Call<AndroidJavaObject>("getApplicationContext");
            var packageManager = context.Call<AndroidJavaObject>("getPackageManager");
            var isAllow = packageManager.Call<bool>("canRequestPackageInstalls");
            Debug.Log(isAllow);
           
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public void EnterScene()
    {
        // If Lua isn't ready, shows the loading panel and waits via WaitUntil, checked every
        // frame, before loading LoginScene; otherwise loads it at once.
        if (!LuaFramework.GameManager.Initialized)
        {
            StartCoroutine(WaitingLuaInitialized());
            LoadingPanel.gameObject.SetActive(true);
        }
        else
        {
            AsyncLoadScene.Instance.LoadScene("LoginScene");
        }
    }

    public void ComfirmDownload()
    {
        DownloadingPanel.gameObject.SetActive(true);
        // Uses apkUrl and apkName set by ServerVersion, which stay null unless a version mismatch
        // was found.
        StartCoroutine(DownloadApk(apkUrl, apkName));
    }

    public void UIQuitApp()
    {
        Application.Quit();
    }

    private System.Collections.IEnumerator WaitingLuaInitialized()
    {
        yield return new WaitUntil(() => { return LuaFramework.GameManager.Initialized; });
        AsyncLoadScene.Instance.LoadScene("LoginScene");
    }
}
