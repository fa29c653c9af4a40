/// <summary>
/// Binds the UIToolArrow component to Lua with MonoBehaviour as its base: StartWork takes a
/// Transform from slot 2, StopWork and StartPointToUI take only self, __eq uses Unity's object
/// equality and Instance is a read-only static. Each wrapper checks its argument count, forwards to
/// the same-named method and returns the number of values it pushed.
/// </summary>
public class UIToolArrowWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UIToolArrow), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("StartWork", StartWork);
		L.RegFunction("StopWork", StopWork);
		L.RegFunction("StartPointToUI", StartPointToUI);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int StartWork(System.IntPtr L)
	{
		try
		{
			// Two values are required, self and the target Transform; CheckObject raises a Lua
			// error if slot 2 is not a Transform.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UIToolArrow obj = (UIToolArrow)LuaInterface.ToLua.CheckObject<UIToolArrow>(L, 1);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.StartWork(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int StopWork(System.IntPtr L)
	{
		try
		{
			// Only self is allowed, so obj:StopWork(x) fails the count check.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UIToolArrow obj = (UIToolArrow)LuaInterface.ToLua.CheckObject<UIToolArrow>(L, 1);
			obj.StopWork();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int StartPointToUI(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UIToolArrow obj = (UIToolArrow)LuaInterface.ToLua.CheckObject<UIToolArrow>(L, 1);
			obj.StartPointToUI();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Comparison uses UnityEngine.Object's ==, so a destroyed arrow component equals nil.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Instance(System.IntPtr L)
	{
		try
		{
			// The static Instance is fetched on every read and pushed as one result.
			LuaInterface.ToLua.Push(L, UIToolArrow.Instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
