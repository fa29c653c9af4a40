// Stand-in for the Unity engine's assets (the engine is not available outside Unity): textures of Color32 pixels,
// sprites, text assets read from the Resources folder copied beside the app, JsonUtility, and asset bundles in
// the stand-in's own plain text form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;

        public Texture2D(int width, int height)
        {
            Load(width, height, new Color32[width * height]);
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels32 needs " + pixels.Length + " pixels");
            pixels = (Color32[])colors.Clone();
        }

        internal void Load(int w, int h, Color32[] data)
        {
            width = w;
            height = h;
            pixels = data;
        }

        /// <summary>Decodes a PNG (or JPEG) into this texture, resizing it.</summary>
        internal void LoadImage(byte[] data)
        {
            var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            var d = image.Data;
            var colors = new Color32[image.Width * image.Height];
            for (int i = 0; i < colors.Length; i++) colors[i] = new Color32(d[i * 4], d[i * 4 + 1], d[i * 4 + 2], d[i * 4 + 3]);
            Load(image.Width, image.Height, colors);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>Nothing is drawn, so only the texture is kept.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>A file of the Resources folder copied beside the app, by its path without extension.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(file);
            var found = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(file))
                : null;
            if (found == null || typeof(T) != typeof(TextAsset)) return null;
            return new TextAsset { name = Path.GetFileName(file), text = File.ReadAllText(found) } as T;
        }
    }

    public static class JsonUtility
    {
        /// <summary>Maps the JSON onto the type's public fields.</summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    /// <summary>
    /// The stand-in's bundle is text: one object a line, "name x y z [collider radius]", two spaces of indent a
    /// level; lines starting with # are comments. The first object is the root.
    /// </summary>
    public class AssetBundle : Object
    {
        private GameObject root;

        internal static AssetBundle FromText(string bundleName, byte[] data)
        {
            var stack = new List<GameObject>();
            GameObject first = null;
            foreach (var line in Encoding.UTF8.GetString(data).Split('\n'))
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                var f = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var go = new GameObject(f[0], true);
                float N(int i) { return float.Parse(f[i], CultureInfo.InvariantCulture); }
                go.transform.localPosition = new Vector3(N(1), N(2), N(3));
                if (f.Length > 4) go.components.Add(new SphereCollider { gameObject = go, radius = N(4) });
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0) go.transform.SetParent(stack[depth - 1].transform, false);
                first = first ?? go;
                stack.Add(go);
            }
            return new AssetBundle { name = bundleName, root = first };
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return root is T t ? new[] { t } : new T[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) root.destroyed = true;
            destroyed = true;
        }
    }
}
