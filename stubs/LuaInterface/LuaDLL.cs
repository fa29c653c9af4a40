// Stand-in for ToLua's LuaDLL (the ToLua plug-in is not available outside Unity): the Lua C API calls the wraps make, over KeraLua.
using System;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// Lua C API calls used by the generated wraps. Nothing here raises a Lua error: the throw helpers
    /// push the error marker and a message, and the Lua-side wrapper of the callback raises it.
    /// </summary>
    public static class LuaDLL
    {
        /// <summary>Reports e.Message to Lua; returns the callback's result count.</summary>
        public static int toluaL_exception(IntPtr L, Exception e) => luaL_throw(L, e.Message);

        /// <summary>Reports msg when o is null (the object was missing), else e.Message.</summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o, string msg) => luaL_throw(L, o == null ? msg : e.Message);

        /// <summary>Pushes the error marker and msg and returns 2; the wrapper then calls error(msg, 2).</summary>
        public static int luaL_throw(IntPtr L, string msg)
        {
            Lua lua = Lua.FromIntPtr(L);
            LuaState.PushMarker(lua);
            lua.PushString(msg);
            return 2;
        }

        /// <summary>Pushes a string, or nil for null.</summary>
        public static void lua_pushstring(IntPtr L, string s) => Lua.FromIntPtr(L).PushString(s);

        /// <summary>Pushes an integer.</summary>
        public static void lua_pushinteger(IntPtr L, long n) => Lua.FromIntPtr(L).PushInteger(n);

        /// <summary>Pushes a boolean.</summary>
        public static void lua_pushboolean(IntPtr L, bool b) => Lua.FromIntPtr(L).PushBoolean(b);

        /// <summary>Number of values on the stack (the argument count inside a callback).</summary>
        public static int lua_gettop(IntPtr L) => Lua.FromIntPtr(L).GetTop();

        /// <summary>1 when the value at pos is a (full or light) userdata, else 0.</summary>
        public static int lua_isuserdata(IntPtr L, int pos) => Lua.FromIntPtr(L).IsUserData(pos) ? 1 : 0;

        /// <summary>The number at pos (numeric strings convert), 0 for anything else.</summary>
        public static double lua_tonumber(IntPtr L, int pos) => Lua.FromIntPtr(L).ToNumberX(pos) ?? 0;

        /// <summary>The number at pos (numeric strings convert); throws LuaException otherwise.</summary>
        public static double luaL_checknumber(IntPtr L, int pos)
        {
            Lua lua = Lua.FromIntPtr(L);
            double? n = lua.ToNumberX(pos);
            if (n == null)
            {
                throw new LuaException($"bad argument #{pos} (number expected, got {lua.TypeName(pos)})");
            }
            return n.Value;
        }

        /// <summary>The boolean at pos; throws LuaException for any other type.</summary>
        public static bool luaL_checkboolean(IntPtr L, int pos)
        {
            Lua lua = Lua.FromIntPtr(L);
            if (lua.Type(pos) != LuaType.Boolean)
            {
                throw new LuaException($"bad argument #{pos} (boolean expected, got {lua.TypeName(pos)})");
            }
            return lua.ToBoolean(pos);
        }
    }
}
