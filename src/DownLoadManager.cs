/*
 * Fetches a product's model description by keyword, hands the JSON to GameData, then downloads the
 * asset bundle it names and instantiates its first GameObject. A Lua loading indicator is shown
 * before the request. It is hidden on request failure, on a null bundle, or after the model is
 * bound. Load is the entry point, and the other steps run as coroutine continuations on this
 * component.
 */
using UnityEngine;
using UnityEngine.Networking;
using Utils;
using LuaFramework;

/// <summary>
/// 请求信息，下载信息下载模型
/// </summary>
public class DownLoadManager : MonoBehaviour
{
    private static DownLoadManager instance;
    public static DownLoadManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<DownLoadManager>();
            }
            return instance;
        }
    }

    public void Load(string key)
    {
        StartCoroutine(Post(key));
    }

    /// <summary>
    /// 下载json数据
    /// </summary>
    private System.Collections.IEnumerator Post(string key)
    {
        WWWForm form = new WWWForm();
        // The keyword travels as the form field "keywords" in the POST body.
        form.AddField("keywords", key);

        using (UnityWebRequest webRequest = UnityWebRequest.Post(@"http://updates.example/Product/GetModelInfo", form))
        {
            Util.CallMethod("CommonCtrl", "ShowLoading");
            yield return webRequest.SendWebRequest();
            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.Log("Error: " + webRequest.error);
                Util.CallMethod("CommonCtrl", "HideLoading");
            }
            else
            {
                string val = webRequest.downloadHandler.text;
                // LoadJson sets GameData.Data, whose ModelAbUrl is read on the next line, so this
                // order is required.
                GameData.Instance.LoadJson(val);
                StartCoroutine(UtilsDownload.DownloadAssetBundle(GameData.Data.ModelAbUrl, OnDownLoadAssetCompleted));
            }
        }
    }

    /// <summary>
    /// 资源下载完成
    /// </summary>
    private void OnDownLoadAssetCompleted(AssetBundle bundle)
    {

        // A null bundle counts as a failed download: the indicator is hidden and nothing is
        // spawned.
        if (bundle == null)
        {
            Util.CallMethod("CommonCtrl", "HideLoading");
            return;
        }
        GameObject[] arr = bundle.LoadAllAssets<GameObject>();
        // Only the first GameObject in the bundle is instantiated and bound; any other assets in
        // it are not used here.
        GameObject go = Instantiate(arr[0]);
        //模型初始化
        GameData.Instance.StartBinding(go);

        Util.CallMethod("CommonCtrl", "HideLoading");
        // Unload(false) releases the bundle while keeping the instantiated model and the assets it
        // already uses.
        bundle.Unload(false);
    }

    /// <summary>
    /// 过程之一下载模型资源
    /// </summary>
    private void DownLoadAsset()
    {
        // Downloads the bundle named by the already parsed GameData.Data and instantiates and
        // binds its first GameObject, like the completion path of Post.
        string fileUrl = GameData.Data.ModelAbUrl;
        System.Action<AssetBundle> action = (AssetBundle bundle) => {

            GameObject[] arr = bundle.LoadAllAssets<GameObject>();
            GameObject go = Instantiate(arr[0]);
            GameData.Instance.StartBinding(go);

            Util.CallMethod("CommonCtrl", "HideLoading");
            bundle.Unload(false);
            return;
        };
        StartCoroutine(UtilsDownload.DownloadAssetBundle(fileUrl, action));

    }
}
