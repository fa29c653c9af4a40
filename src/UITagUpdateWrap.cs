/// <summary>
/// Makes the UITagUpdate component callable from Lua, registered with MonoBehaviour as its base and
/// with a read-only Instance property. Most wrappers check the argument count, take self from slot
/// 1, convert the remaining slots and call the same-named method, returning 0 because they push
/// nothing. AddBind and RemoveBind are overloaded on the C# side, so their wrappers pick an
/// overload from the stack size and the runtime types of the arguments before converting them.
/// Errors from the checks or from the called method become Lua errors.
/// </summary>
public class UITagUpdateWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UITagUpdate), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("AddBind", AddBind);
		L.RegFunction("RemoveBind", RemoveBind);
		L.RegFunction("Uninstall", Uninstall);
		L.RegFunction("AddBinderElement", AddBinderElement);
		L.RegFunction("BalanceTagsDirection", BalanceTagsDirection);
		L.RegFunction("StartWork", StartWork);
		L.RegFunction("StopWork", StopWork);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Passing null as the setter leaves Instance read-only from Lua; get_Instance pushes the
		// static value each time it is read.
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int AddBind(System.IntPtr L)
	{
		try
		{
			// lua_gettop counts every argument including self, so obj:AddBind(rt, kind) gives 3
			// and obj:AddBind(t, kind, "name") gives 4.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// The RectTransform test must come first: RectTransform derives from Transform, so the
			// next test would also accept it and route it to the three-argument overload with a
			// null string.
			if (count == 3 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.RectTransform, ProcessType>(L, 2))
			{
				UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
				UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.ToObject(L, 2);
				ProcessType arg1 = (ProcessType)LuaInterface.ToLua.ToObject(L, 3);
				obj.AddBind(arg0, arg1);
				return 0;
			}
			else if (count == 3 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.Transform, ProcessType>(L, 2))
			{
				UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 2);
				ProcessType arg1 = (ProcessType)LuaInterface.ToLua.ToObject(L, 3);
				// The Transform form has no string slot, so null fills the third parameter.
				obj.AddBind(arg0, arg1, null);
				return 0;
			}
			else if (count == 4)
			{
				// With four values the types were not pre-tested; the Check calls raise a Lua
				// error when a value does not fit its slot.
				UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
				ProcessType arg1 = (ProcessType)LuaInterface.ToLua.CheckObject(L, 3, typeof(ProcessType));
				string arg2 = LuaInterface.ToLua.CheckString(L, 4);
				obj.AddBind(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				// Any other count, or three values whose types match neither pair, ends here.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: UITagUpdate.AddBind");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveBind(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// As in AddBind, RectTransform is tested before Transform; both branches call
			// RemoveBind, but the static type of arg0 decides which C# overload is bound.
			if (count == 2 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.RectTransform>(L, 2))
			{
				UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
				UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.ToObject(L, 2);
				obj.RemoveBind(arg0);
				return 0;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes<UnityEngine.Transform>(L, 2))
			{
				UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 2);
				obj.RemoveBind(arg0);
				return 0;
			}
			else
			{
				// Reached when the count is not 2 or slot 2 is not a Transform.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: UITagUpdate.RemoveBind");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Uninstall(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.Uninstall(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int AddBinderElement(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
			// CheckObject with an explicit type raises a Lua error when slot 2 does not hold a
			// RectTransform.
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.RectTransform));
			BindElementTransmitter arg1 = LuaInterface.StackTraits<BindElementTransmitter>.Check(L, 3);
			obj.AddBinderElement(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int BalanceTagsDirection(System.IntPtr L)
	{
		try
		{
			// Only self is accepted; an extra argument fails the count check.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
			obj.BalanceTagsDirection();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int StartWork(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
			obj.StartWork();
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
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UITagUpdate obj = (UITagUpdate)LuaInterface.ToLua.CheckObject<UITagUpdate>(L, 1);
			obj.StopWork();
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
			// Unity's overloaded == again, so a destroyed UITagUpdate equals nil.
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
			LuaInterface.ToLua.Push(L, UITagUpdate.Instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
