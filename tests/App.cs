// Test helpers: the app started through its own scenes, as the user reaches each screen.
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
    public static void Launch(string operatingSystem = "Android OS 9 / API-28 (PPR1.180610.011)", bool rearCamera = true)
    {
        Host.Start(operatingSystem, rearCamera);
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
        Assert.True(Engine.RunUntil(() => Scene == "MainScene" && GameData.Instance.TargetsOrigColl.Count == 5));
        Host.Frames(2);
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
