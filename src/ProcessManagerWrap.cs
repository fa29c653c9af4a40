/*
 * Binds ProcessManager to Lua through ToLua. Register lists the click handlers, SetSepContainer,
 * equality, string conversion, a read-only Instance and a read-write ProcessType, each routed to a
 * static callback below. Method callbacks check the argument count, take the ProcessManager from
 * stack slot 1 and call straight through, so Lua must call them with a colon. Exceptions are
 * caught and turned into Lua errors by toluaL_exception. Each callback returns the number of
 * values it left on the Lua stack.
 */
using System;
using LuaInterface;

public class ProcessManagerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(ProcessManager), typeof(UnityEngine.MonoBehaviour));
        // Only these public members are reachable from Lua; ProcessManager's internal methods have
        // no binding here.
        L.RegFunction("Initialization", Initialization);
        L.RegFunction("OnClickHide", OnClickHide);
        L.RegFunction("OnClickShowAll", OnClickShowAll);
        L.RegFunction("OnClickChaiJie", OnClickChaiJie);
        L.RegFunction("OnClickSeparationPrac", OnClickSeparationPrac);
        L.RegFunction("OnClickAnZhuang", OnClickAnZhuang);
        L.RegFunction("OnClickInstallPrac", OnClickInstallPrac);
        L.RegFunction("SetSepContainer", SetSepContainer);
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.RegVar("Instance", get_Instance, null);
        L.RegVar("ProcessType", get_ProcessType, set_ProcessType);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Initialization(IntPtr L)
    {
        try
        {
            // The single argument is the instance; Initialization does nothing beyond resolving
            // and caching ProcessManager.Instance.
            ToLua.CheckArgsCount(L, 1);
            ProcessManager obj = (ProcessManager)ToLua.CheckObject<ProcessManager>(L, 1);
            obj.Initialization();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnClickHide(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            ProcessManager obj = (ProcessManager)ToLua.CheckObject<ProcessManager>(L, 1);
            obj.OnClickHide();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnClickShowAll(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            ProcessManager obj = (ProcessManager)ToLua.CheckObject<ProcessManager>(L, 1);
            obj.OnClickShowAll();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnClickChaiJie(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            ProcessManager obj = (ProcessManager)ToLua.CheckObject<ProcessManager>(L, 1);
            obj.OnClickChaiJie();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnClickSeparationPrac(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            ProcessManager obj = (ProcessManager)ToLua.CheckObject<ProcessManager>(L, 1);
            obj.OnClickSeparationPrac();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnClickAnZhuang(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            ProcessManager obj = (ProcessManager)ToLua.CheckObject<ProcessManager>(L, 1);
            obj.OnClickAnZhuang();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnClickInstallPrac(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            ProcessManager obj = (ProcessManager)ToLua.CheckObject<ProcessManager>(L, 1);
            obj.OnClickInstallPrac();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetSepContainer(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            ProcessManager obj = (ProcessManager)ToLua.CheckObject<ProcessManager>(L, 1);
            // Slot 2 must hold a Transform; a RectTransform qualifies because it derives from
            // Transform.
            UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
            obj.SetSepContainer(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int op_Equality(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // Both sides are read as UnityEngine.Object so Unity's == applies, and a destroyed
            // ProcessManager compares equal to nil.
            UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
            UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
            bool o = arg0 == arg1;
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Instance(IntPtr L)
    {
        try
        {
            // Instance performs the lazy FindObjectOfType lookup, so a read from Lua may search
            // the scene.
            ToLua.Push(L, ProcessManager.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_ProcessType(IntPtr L)
    {
        object o = null;

        try
        {
            // This uses ToObject rather than CheckObject. A nil receiver casts to null and the
            // property read then throws, which the catch reports with the nil-index message and
            // the value that was passed.
            o = ToLua.ToObject(L, 1);
            ProcessManager obj = (ProcessManager)o;
            ProcessType ret = obj.ProcessType;
            // Boxing to Enum selects the Enum overload of ToLua.Push.
            ToLua.Push(L, (Enum)ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index ProcessType on a nil value");
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_ProcessType(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            ProcessManager obj = (ProcessManager)o;
            // Slot 2 is checked against ProcessType; values come from the ProcessType table or
            // from ProcessType.IntToEnum.
            ProcessType arg0 = (ProcessType)ToLua.CheckObject(L, 2, typeof(ProcessType));
            // Assigning through the property rather than the field means UITagUpdate hears about
            // changes made from Lua just as it does for C# callers.
            obj.ProcessType = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index ProcessType on a nil value");
        }
    }
}
