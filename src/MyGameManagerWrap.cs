/*
 * Exposes MyGameManager to Lua through ToLua. Register declares the class with MonoBehaviour as
 * its base and binds each Lua-visible name to a static callback below. Each callback reads its
 * arguments from the Lua stack, calls into C#, and returns the number of values it pushed. All
 * callbacks except the two event getters catch exceptions and hand them to toluaL_exception so
 * they surface as Lua errors. Each event name pairs a getter that yields an EventObject with a
 * setter that applies it, which is how Lua's += and -= reach the C# events.
 */
using System;
using LuaInterface;

public class MyGameManagerWrap
{
    public static void Register(LuaState L)
    {
        // Naming MonoBehaviour as the base lets member lookups not found on this class fall
        // through to the base class's registration.
        L.BeginClass(typeof(MyGameManager), typeof(UnityEngine.MonoBehaviour));
        L.RegFunction("QuitApplication", QuitApplication);
        L.RegFunction("ChangeScreenToLandscape", ChangeScreenToLandscape);
        L.RegFunction("ChangeScreenToPortrait", ChangeScreenToPortrait);
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        // Passing null as the setter makes Instance read-only from Lua.
        L.RegVar("Instance", get_Instance, null);
        L.RegVar("OnCallMainTipWindow", get_OnCallMainTipWindow, set_OnCallMainTipWindow);
        L.RegVar("OnCallPreTipWindow", get_OnCallPreTipWindow, set_OnCallPreTipWindow);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int QuitApplication(IntPtr L)
    {
        try
        {
            // The argument count is zero because the target is static, so Lua must call it with a
            // dot rather than a colon.
            ToLua.CheckArgsCount(L, 0);
            MyGameManager.QuitApplication();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ChangeScreenToLandscape(IntPtr L)
    {
        try
        {
            // The single argument is the instance itself, so Lua must call with a colon;
            // CheckObject raises an error if slot 1 is not a MyGameManager.
            ToLua.CheckArgsCount(L, 1);
            MyGameManager obj = (MyGameManager)ToLua.CheckObject<MyGameManager>(L, 1);
            obj.ChangeScreenToLandscape();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ChangeScreenToPortrait(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            MyGameManager obj = (MyGameManager)ToLua.CheckObject<MyGameManager>(L, 1);
            obj.ChangeScreenToPortrait();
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
            // Both sides are read as UnityEngine.Object so the comparison uses Unity's overloaded
            // ==, under which a destroyed object compares equal to nil.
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
            // A null Instance reaches Lua as nil.
            ToLua.Push(L, MyGameManager.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_OnCallMainTipWindow(IntPtr L)
    {
        // This returns a fresh EventObject, not the event's handlers. Lua's
        // obj.OnCallMainTipWindow += f builds on this value, and the result comes back to the
        // setter carrying the operation and the function.
        ToLua.Push(L, new EventObject(typeof(Action)));
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_OnCallPreTipWindow(IntPtr L)
    {
        ToLua.Push(L, new EventObject(typeof(Action)));
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_OnCallMainTipWindow(IntPtr L)
    {
        try
        {
            MyGameManager obj = (MyGameManager)ToLua.CheckObject(L, 1, typeof(MyGameManager));
            EventObject arg0 = null;

            // Anything other than userdata means Lua tried a plain assignment; that is rejected so
            // existing subscribers cannot be overwritten wholesale.
            if (LuaDLL.lua_isuserdata(L, 2) != 0)
            {
                arg0 = (EventObject)ToLua.ToObject(L, 2);
            }
            else
            {
                return LuaDLL.luaL_throw(L, "The event 'MyGameManager.OnCallMainTipWindow' can only appear on the left hand side of += or -= when used outside of the type 'MyGameManager'");
            }

            // Add subscribes the delegate and Sub unsubscribes it; any other op falls through and
            // returns 0 with the event unchanged.
            if (arg0.op == EventOp.Add)
            {
                Action ev = (Action)arg0.func;
                obj.OnCallMainTipWindow += ev;
            }
            else if (arg0.op == EventOp.Sub)
            {
                Action ev = (Action)arg0.func;
                obj.OnCallMainTipWindow -= ev;
            }

            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_OnCallPreTipWindow(IntPtr L)
    {
        try
        {
            // This follows the same flow as set_OnCallMainTipWindow, applied to
            // OnCallPreTipWindow.
            MyGameManager obj = (MyGameManager)ToLua.CheckObject(L, 1, typeof(MyGameManager));
            EventObject arg0 = null;

            if (LuaDLL.lua_isuserdata(L, 2) != 0)
            {
                arg0 = (EventObject)ToLua.ToObject(L, 2);
            }
            else
            {
                return LuaDLL.luaL_throw(L, "The event 'MyGameManager.OnCallPreTipWindow' can only appear on the left hand side of += or -= when used outside of the type 'MyGameManager'");
            }

            if (arg0.op == EventOp.Add)
            {
                Action ev = (Action)arg0.func;
                obj.OnCallPreTipWindow += ev;
            }
            else if (arg0.op == EventOp.Sub)
            {
                Action ev = (Action)arg0.func;
                obj.OnCallPreTipWindow -= ev;
            }

            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
