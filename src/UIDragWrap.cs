/// <summary>
/// Binds the UIDrag component to Lua as a MonoBehaviour subclass so scripts can forward drag events
/// to it. OnBeginDrag, OnDrag and OnEndDrag each take the component in slot 1 and a
/// PointerEventData in slot 2 and call the matching method, while __eq compares two values with
/// Unity's object equality.
/// </summary>
public class UIDragWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UIDrag), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("OnBeginDrag", OnBeginDrag);
		L.RegFunction("OnEndDrag", OnEndDrag);
		L.RegFunction("OnDrag", OnDrag);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnBeginDrag(System.IntPtr L)
	{
		try
		{
			// Exactly two stack values are required, self plus the event data, so a call made with
			// dot syntax and no self fails before any cast.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UIDrag obj = (UIDrag)LuaInterface.ToLua.CheckObject<UIDrag>(L, 1);
			UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
			obj.OnBeginDrag(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			// Exceptions from the checks or from UIDrag.OnBeginDrag itself are reported to Lua as
			// errors.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnEndDrag(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UIDrag obj = (UIDrag)LuaInterface.ToLua.CheckObject<UIDrag>(L, 1);
			UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
			obj.OnEndDrag(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnDrag(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UIDrag obj = (UIDrag)LuaInterface.ToLua.CheckObject<UIDrag>(L, 1);
			UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
			obj.OnDrag(arg0);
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
			// This is UnityEngine.Object's overloaded ==, so a destroyed component compares equal
			// to nil on the Lua side rather than being compared only by reference.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
