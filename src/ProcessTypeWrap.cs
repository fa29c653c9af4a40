/*
 * Publishes the ProcessType enum to Lua. Each member is a read-only field whose getter pushes the
 * boxed enum value, and IntToEnum converts a Lua number. Register also installs Push and CheckType
 * into ToLua's generic traits, so other bindings can push and type-check ProcessType.
 */
using System;
using LuaInterface;

public class ProcessTypeWrap
{
    public static void Register(LuaState L)
    {
        L.BeginEnum(typeof(ProcessType));
        L.RegVar("Base", get_Base, null);
        L.RegVar("ChaiJie", get_ChaiJie, null);
        L.RegVar("AnZhuang", get_AnZhuang, null);
        L.RegVar("AnZhuangLianXi", get_AnZhuangLianXi, null);
        L.RegFunction("IntToEnum", IntToEnum);
        L.EndEnum();
        TypeTraits<ProcessType>.Check = CheckType;
        StackTraits<ProcessType>.Push = Push;
    }

    static void Push(IntPtr L, ProcessType arg)
    {
        ToLua.Push(L, (Enum)arg);
    }

    static bool CheckType(IntPtr L, int pos)
    {
        return TypeChecker.CheckEnumType(typeof(ProcessType), L, pos);
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Base(IntPtr L)
    {
        ToLua.Push(L, (Enum)ProcessType.Base);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_ChaiJie(IntPtr L)
    {
        ToLua.Push(L, (Enum)ProcessType.ChaiJie);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_AnZhuang(IntPtr L)
    {
        ToLua.Push(L, (Enum)ProcessType.AnZhuang);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_AnZhuangLianXi(IntPtr L)
    {
        ToLua.Push(L, (Enum)ProcessType.AnZhuangLianXi);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int IntToEnum(IntPtr L)
    {
        // lua_tonumber yields a double that the cast truncates, so 2.9 becomes 2. There is no
        // range check, so a number with no named member still produces a ProcessType.
        int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
        ProcessType o = (ProcessType)arg0;
        ToLua.Push(L, (Enum)o);
        return 1;
    }
}
