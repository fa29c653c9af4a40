// Stand-in for the LuaFramework plug-in (not available outside its Unity project): Main starts the GameManager,
// which brings the Lua state up (ToLua replacement), binds every wrap through LuaBinder and runs Lua/Main.lua;
// Util.CallMethod calls a Lua controller function.
using System;
using System.IO;
using LuaInterface;
using UnityEngine;

/// <summary>The base of the framework's behaviours.</summary>
public class Base : MonoBehaviour
{
}

namespace LuaFramework
{
    public class Main : MonoBehaviour
    {
        private void Start()
        {
            if (!GetComponent<GameManager>()) gameObject.AddComponent<GameManager>();
        }
    }

    /// <summary>The Lua state outlives a GameManager; each new one runs Main.lua again.</summary>
    public class GameManager : Base
    {
        /// <summary>The app's Lua state; null until the first GameManager starts.</summary>
        public static LuaState Lua { get; private set; }

        public static bool Initialized { get; private set; }

        private void Start()
        {
            if (Lua == null)
            {
                Lua = new LuaState();
                Lua.AddSearchPath(Path.Combine(AppContext.BaseDirectory, "Lua"));
                LuaBinder.Bind(Lua);
            }
            Lua.DoFile("Main.lua");
            Initialized = true;
        }

        private void OnDestroy()
        {
            Initialized = false;
        }
    }

    public static class Util
    {
        /// <summary>Calls the Lua function module.func; null when Lua is not up or there is no such function.</summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            return GameManager.Lua == null ? null : GameManager.Lua.Call(module + "." + func, args);
        }
    }
}
