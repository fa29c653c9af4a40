// Stand-in for the Unity engine's scene loading and web requests (the engine is not available outside Unity).
// Scenes come from the builders the host registered. Requests never leave the process: WebHosts is the setting
// that points the app's host names at servers on this machine; a body arrives over several frames.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }

        /// <summary>While false, a scene load holds at 0.9.</summary>
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed;

        internal void Advance()
        {
            if (progress < 0.9f)
            {
                progress = 0.9f;
                return;
            }
            if (!allowSceneActivation) return;
            Engine.loads.Remove(this);
            Engine.LoadScene(sceneName);
            Finish();
        }

        internal void Finish()
        {
            progress = 1;
            isDone = true;
            try
            {
                completed?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>The legacy download class, over UnityWebRequest.</summary>
    public class WWW : IDisposable
    {
        private readonly string url;
        private readonly UnityWebRequest request;

        public WWW(string url)
        {
            this.url = url;
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone { get { return request.isDone; } }
        public string error { get { return request.error; } }
        private byte[] bytes { get { return request.downloadHandler.data; } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>Null, as in the engine, for data that is not a bundle.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                try { return AssetBundle.FromText(url.Substring(url.LastIndexOf('/') + 1), bytes); }
                catch (SystemException) { return null; }
            }
        }

        public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }

        public void Dispose() { request.Dispose(); }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        /// <summary>
        /// A repeated field name overwrites the earlier value here, whereas Unity's WWWForm keeps
        /// and sends both.
        /// </summary>
        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

        /// <summary>Queued behind earlier loads.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            Engine.loads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>A server on this machine that answers for a host name.</summary>
    public interface IWebServer
    {
        WebResponse Handle(string method, Uri url, IDictionary<string, string> form);
    }

    public class WebResponse
    {
        public int status = 200;
        public byte[] body = new byte[0];
        public Dictionary<string, string> headers = new Dictionary<string, string>();
    }

    /// <summary>The setting that points host names at servers on this machine; other hosts cannot be resolved.</summary>
    public static class WebHosts
    {
        private static readonly Dictionary<string, IWebServer> hosts = new Dictionary<string, IWebServer>();

        public static void Map(string host, IWebServer server) { hosts[host] = server; }

        public static void Clear() { hosts.Clear(); }

        internal static IWebServer Find(string host) { return hosts.TryGetValue(host, out var s) ? s : null; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        private const int Frames = 4;
        private readonly string url;
        private readonly string method;
        private readonly WWWForm form;
        private WebResponse response;
        private UnityWebRequestAsyncOperation operation;
        private int delivered;

        private UnityWebRequest(string url, string method, WWWForm form)
        {
            this.url = url;
            this.method = method;
            this.form = form;
        }

        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url, "GET", null); }
        /// <summary>
        /// The download handler is never null here, a HEAD request included, whereas Unity's Head
        /// request has no download handler.
        /// </summary>
        public static UnityWebRequest Head(string url) { return new UnityWebRequest(url, "HEAD", null); }
        public static UnityWebRequest Post(string url, WWWForm form) { return new UnityWebRequest(url, "POST", form); }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public ulong downloadedBytes { get { return (ulong)delivered; } }

        public float downloadProgress
        {
            get { return response == null || response.body.Length == 0 ? (isDone ? 1 : 0) : delivered / (float)response.body.Length; }
        }

        /// <summary>
        /// A second call sends the request again here, whereas Unity throws an
        /// InvalidOperationException for a request that was already sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            operation = new UnityWebRequestAsyncOperation();
            Uri uri;
            var server = Uri.TryCreate(url, UriKind.Absolute, out uri) ? WebHosts.Find(uri.Host) : null;
            if (server != null)
            {
                response = server.Handle(method, uri, form == null ? new Dictionary<string, string>() : form.fields);
            }
            Engine.transfers.Add(this);
            return operation;
        }

        public string GetResponseHeader(string name)
        {
            return response != null && response.headers.TryGetValue(name, out var v) ? v : null;
        }

        /// <summary>One frame of the transfer: an unknown host fails at once, a body arrives in several parts.</summary>
        internal void Advance()
        {
            if (response == null)
            {
                isNetworkError = true;
                error = "Cannot resolve destination host";
            }
            else
            {
                int total = response.body.Length;
                delivered = Math.Min(total, delivered + Math.Max(1, (total + Frames - 1) / Frames));
                if (delivered < total) return;
                downloadHandler.data = response.body;
                if (response.status >= 400)
                {
                    isHttpError = true;
                    // The message stops at the status code, whereas Unity's error for an HTTP
                    // failure also carries the reason phrase, such as "HTTP/1.1 404 Not Found".
                    error = "HTTP/1.1 " + response.status;
                }
            }
            isDone = true;
            Engine.transfers.Remove(this);
            operation.Finish();
        }

        public void Dispose() { Engine.transfers.Remove(this); }
    }
}
