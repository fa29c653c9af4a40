/*
 * Shared constants and delegate shapes for the Lua bridge: event operation codes, injection modes,
 * the native callback signature, and garbage-collector, hook, mask and thread-status codes that
 * mirror the Lua C API.
 */
using System;

namespace LuaInterface
{
    public enum EventOp
    {
        None = 0,
        Add = 1,
        Sub = 2,
    }

    /// <summary>
    /// Values are distinct powers of two, so several modes can be combined with bitwise OR.
    /// </summary>
    [Flags]
    public enum InjectType
    {
        None = 0,
        After = 1,
        Before = 2,
        Replace = 4,
        ReplaceWithPreInvokeBase = 8,
        ReplaceWithPostInvokeBase = 16,
    }

    /// <summary>
    /// Follows the Lua C function convention: arguments come from the state's stack and the return
    /// value is how many results were pushed.
    /// </summary>
    public delegate int LuaCSFunction(IntPtr luaState);

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7,
    }

    public enum LuaHookFlag
    {
        LUA_HOOKCALL = 0,
        LUA_HOOKRET = 1,
        LUA_HOOKLINE = 2,
        LUA_HOOKCOUNT = 3,
        LUA_HOOKTAILRET = 4,
    }

    public delegate void LuaHookFunc(IntPtr L, ref Lua_Debug ar);

    public enum LuaMask
    {
        LUA_MASKCALL = 1,
        LUA_MASKRET = 2,
        LUA_MASKLINE = 4,
        LUA_MASKCOUNT = 8,
    }

    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    public static class ToLuaFlags
    {
        public const int INDEX_ERROR = 1;
        public const int USE_INT64 = 2;
    }
}
