/// <summary>
/// Binds the UIToolFrame component to Lua with MonoBehaviour as its base, exposing AddBinder,
/// Unity-style equality and a read-only static Instance. AddBinder expects self, a string and a
/// RectTransform in that order.
/// </summary>
public class UIToolFrameWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UIToolFrame), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("AddBinder", AddBinder);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// The null setter makes Instance read-only from Lua.
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int AddBinder(System.IntPtr L)
	{
		try
		{
			// Three values are required; the string must be in slot 2 and the RectTransform in
			// slot 3, matching the C# parameter order.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			UIToolFrame obj = (UIToolFrame)LuaInterface.ToLua.CheckObject<UIToolFrame>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.RectTransform arg1 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.RectTransform));
			obj.AddBinder(arg0, arg1);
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
			// UnityEngine.Object's == treats a destroyed component as equal to null, and the
			// result is pushed as a single boolean.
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
			LuaInterface.ToLua.Push(L, UIToolFrame.Instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
