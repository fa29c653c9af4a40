/// <summary>
/// Exposes Transmitter values to Lua: Register binds a New constructor, string conversion and five
/// read/write fields between BeginClass and EndClass, and each accessor is a Lua C function that
/// takes its target from stack slot 1. Getters push one field value and report one result. Setters
/// read the new value from slot 2, assign it, then write the object back into slot 1 with SetBack
/// so the Lua-held value carries the change. Exceptions are turned into Lua errors that name the
/// field.
/// </summary>
public class TransmitterWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Every RegFunction and RegVar call must sit between this BeginClass and the EndClass
		// below, because they attach to whichever class is open; Transmitter is registered with no
		// base type.
		L.BeginClass(typeof(Transmitter), null, null);
		L.RegFunction("New", _CreateTransmitter);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Each RegVar pairs a getter with a setter, so all five fields are both readable and
		// writable from Lua.
		L.RegVar("step", get_step, set_step);
		L.RegVar("info", get_info, set_info);
		L.RegVar("modelName", get_modelName, set_modelName);
		L.RegVar("uiImageName", get_uiImageName, set_uiImageName);
		L.RegVar("iconText", get_iconText, set_iconText);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateTransmitter(System.IntPtr L)
	{
		// No arguments are read; New pushes default(Transmitter) and returns 1, the count of
		// values left for Lua.
		LuaInterface.ToLua.PushValue<Transmitter>(L, default(Transmitter));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_step(System.IntPtr L)
	{
		// o is declared outside the try so the catch can hand toluaL_exception whatever was read
		// from slot 1, including null, together with the nil-index message.
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			int ret = obj.step;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index step on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_info(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			string ret = obj.info;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index info on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_modelName(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			string ret = obj.modelName;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index modelName on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_uiImageName(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			string ret = obj.uiImageName;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index uiImageName on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_iconText(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			string ret = obj.iconText;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index iconText on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_step(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			// luaL_checknumber raises a Lua error for a non-number and yields a double; the int
			// cast truncates toward zero, so 2.9 becomes 2 and -1.5 becomes -1.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.step = arg0;
			// Writing obj back into slot 1 after the assignment makes the change reach the
			// Lua-side value even when the cast above produced a copy rather than a reference.
			LuaInterface.ToLua.SetBack(L, 1, obj);
			// Setters return 0 because nothing is pushed for Lua.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index step on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_info(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			// The new value comes from slot 2 through CheckString, followed by the same read,
			// assign and SetBack steps as set_step.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.info = arg0;
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index info on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_modelName(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.modelName = arg0;
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index modelName on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_uiImageName(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.uiImageName = arg0;
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index uiImageName on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_iconText(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			Transmitter obj = (Transmitter)o;
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.iconText = arg0;
			LuaInterface.ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index iconText on a nil value");
		}
	}
}
