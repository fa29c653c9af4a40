// Test helpers: the app started through its own scenes, as the user reaches each screen.
using System.IO;
using System.Linq;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class App
{
    public const string Keywords = "{\"code\": 0, \"data\": [{\"Name\": \"Water pump\", \"KeyWords\": \"PUMP-100\"}]}";

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>The launch scene with Lua up.</summary>
    public static void Launch(string operatingSystem = "Android OS 9 / API-28 (PPR1.180610.011)", bool rearCamera = true, string serverData = null)
    {
        Host.Start(operatingSystem, rearCamera, serverData);
        Assert.True(Engine.RunUntil(() => GameManager.Initialized));
    }

    /// <summary>LoginScene entered from the launch scene, with the keyword list loaded from Lua.</summary>
    public static void Login(bool rearCamera = true)
    {
        Launch(rearCamera: rearCamera);
        Host.Button("EnterScene");
        Assert.True(Engine.RunUntil(() => Scene == "LoginScene"));
        Host.Lua("GameData.Instance:LoadListJson('" + Keywords + "')");
        Host.Button("SetCamTexture", "CameraPreview");
        Host.Button("CameraPlay");
    }

    /// <summary>MainScene reached by scanning the sample product, with its model downloaded and bound.</summary>
    public static void Model()
    {
        Login();
        Host.ShowQr("PUMP-100");
        Assert.True(Engine.RunUntil(() => Scene == "MainScene" && GameData.Instance.TargetsOrigColl.Count == 6));
        Host.Frames(2);
    }

    /// <summary>A copy of the sample server's data whose version file names another version.</summary>
    public static string ServerWithVersion(string version)
    {
        var dir = Path.Combine(Path.GetTempPath(), "server-" + version);
        foreach (var file in Directory.GetFiles(SampleServer.DataFolder, "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(dir, Path.GetRelativePath(SampleServer.DataFolder, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy, true);
        }
        var json = Path.Combine(dir, "version.json");
        File.WriteAllText(json, File.ReadAllText(json).Replace("\"AndroidClientVersion\": \"1.0.0\"", "\"AndroidClientVersion\": \"" + version + "\""));
        return dir;
    }

    public static Transform Part(string name)
    {
        return GameData.Instance.TargetsOrigColl.Keys.First(t => t.name == name);
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
