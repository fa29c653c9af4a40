//CS脚本命名为UtilsOthers，内部类名是UtilsFiles，外部引用时需要先引用外部类名和命名空间。
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LuaFramework;

namespace Utils
{
    /// <summary>
    /// 文件方法，对文件信息进行创建，写入，追加，删除和读取的操作
    /// </summary>
    public class UtilsFiles
    {
        /// <summary>
        /// 获得指定文件的MD5码
        /// </summary>
        /// <param name="filePath">文件的路径名称</param>
        /// <returns>返回文件的MD5码</returns>
        public static string GetFileHash(string filePath)
        {
            // Reads the whole file into memory and returns its MD5 hash. A missing file is logged
            // and gives an empty string; other exceptions propagate to the caller.
            try
            {
                FileStream fs = new FileStream(filePath, FileMode.Open);
                int len = (int)fs.Length;
                byte[] data = new byte[len];
                fs.Read(data, 0, len);
                fs.Close();
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] result = md5.ComputeHash(data);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in result)
                {
                    // x2 writes two lowercase hex digits per byte and keeps leading zeros (byte 10
                    // becomes 0a), so the result is always 32 characters.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
            catch (FileNotFoundException e)
            {
                Debug.Log(e.Message);
                return string.Empty;
            }
        }
    }

    public class UtilsTransform
    {
        /// <summary>
        /// 世界坐标转换 提示UI位置
        /// </summary>
        public static Vector2 WorldToCanvas(Camera main, Camera uiCam, Vector3 wpos, RectTransform uiParent)
        {
            // Only x and y are used.
            var screenPoint = main.WorldToScreenPoint(wpos);
            var screenPos = new Vector2(screenPoint.x, screenPoint.y);
            Vector2 localPos;
            // Converts the screen point into uiParent's local space as seen through uiCam, so the
            // result is measured from uiParent's pivot.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(uiParent, screenPos, uiCam, out localPos);
            return localPos;
        }
    }

    /// <summary>
    /// 下载方法
    /// </summary>
    public class UtilsDownload
    {
        /// <summary>
        /// Downloads the urls one after another and calls the callback with the full sprite list
        /// only when every download succeeds; the first failure logs an error and passes null
        /// instead. An empty array, or any empty url, ends the coroutine without calling the
        /// callback at all.
        /// </summary>
        public static IEnumerator DownloadImages(string[] urls, System.Action<List<Sprite>> result)
        {
            if (urls.Length < 1)
                yield break;

            if (urls.Contains(string.Empty))
                yield break;

            var sps = new List<Sprite>();
            for (int i = 0; i < urls.Length; i++)
            {
                var url = urls[i];

                WWW www = new WWW(url);
                // Waits one frame per pass until the request completes.
                while (!www.isDone)
                {
                    yield return null;
                }

                if (!www.isDone || !string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("Load Failed");
                    www.Dispose();
                    result(null);
                    yield break;
                }

                // The downloaded image is copied into a new RGBA32 texture of the same size,
                // without mipmaps.
                Texture2D texture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.RGBA32, false);
                www.LoadImageIntoTexture(texture);
                Rect rec = new Rect(0, 0, texture.width, texture.height);
                // The sprite covers the whole texture, with its pivot at the centre and 100 pixels
                // per unit.
                Sprite spriteToUse = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100);
                var spg = url.Split('/');
                // The sprite is named after the last path segment, so a url ending in icons/a.png
                // gives a.png, and any query string stays in the name.
                spriteToUse.name = spg[spg.Length - 1];
                sps.Add(spriteToUse);

                www.Dispose();
            }

            result(sps);
        }

        /// <summary>
        /// Follows the same wait-and-check steps as DownloadImages for a single bundle. An empty
        /// url ends without a callback; otherwise the callback runs once, with either the bundle or
        /// null.
        /// </summary>
        public static IEnumerator DownloadAssetBundle(string url, System.Action<AssetBundle> result)
        {
            if (string.IsNullOrEmpty(url))
                yield break;

            WWW www = new WWW(url);

            while (!www.isDone)
            {
                yield return null;
            }

            if (!www.isDone || !string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Load Failed");
                www.Dispose();
                result(null);
                yield break;
            }

            // The bundle is read before Dispose. Data that is not a bundle gives null.
            AssetBundle ab = www.assetBundle;
            www.Dispose();
            if (ab == null)
            {
                Debug.LogError("Load Failed");
                result(null);
                yield break;
            }
            Debug.Log("下载------>>>" + ab.name + ",完成");

            result(ab);
        }
    }
}
