using System;
using UnityEngine;
using LuaInterface;

public class TransmitterLiteWrap
{
	/// <summary>
	/// Binds TransmitterLite to Lua: New builds an instance, __tostring formats it, and each RegVar
	/// pairs a getter with a setter. The registrations must sit between BeginClass and EndClass.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TransmitterLite), null);
		L.RegFunction("New", new LuaCSFunction(_CreateTransmitterLite));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("step", new LuaCSFunction(get_step), new LuaCSFunction(set_step));
		L.RegVar("uiImageName", new LuaCSFunction(get_uiImageName), new LuaCSFunction(set_uiImageName));
		L.RegVar("iconText", new LuaCSFunction(get_iconText), new LuaCSFunction(set_iconText));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTransmitterLite(IntPtr L)
	{
		// Takes no Lua arguments, pushes one new instance and returns 1, the count of results left
		// on the stack.
		ToLua.PushValue(L, new TransmitterLite());
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_step(IntPtr L)
	{
		object o = null;

		try
		{
			// Argument 1 is the instance. If it is nil or of another type, the cast or the field
			// read throws.
			o = ToLua.ToObject(L, 1);
			TransmitterLite obj = (TransmitterLite)o;
			int ret = obj.step;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// Turns any thrown exception into a Lua error that carries o and this message.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index step on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uiImageName(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TransmitterLite obj = (TransmitterLite)o;
			string ret = obj.uiImageName;
			// Getters push exactly one value and return 1.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uiImageName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_iconText(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TransmitterLite obj = (TransmitterLite)o;
			string ret = obj.iconText;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index iconText on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_step(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TransmitterLite obj = (TransmitterLite)o;
			// luaL_checknumber raises an error for a non-number argument 2. The cast to int
			// truncates toward zero, so 2.9 stores 2 and -2.9 stores -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.step = arg0;
			// Stores obj back into stack slot 1. It runs after the field write so that the stored
			// value holds the new step.
			ToLua.SetBack(L, 1, obj);
			// Setters leave no results, so they return 0.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index step on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uiImageName(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TransmitterLite obj = (TransmitterLite)o;
			// CheckString raises a Lua error if argument 2 is not a string.
			string arg0 = ToLua.CheckString(L, 2);
			obj.uiImageName = arg0;
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uiImageName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_iconText(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			TransmitterLite obj = (TransmitterLite)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.iconText = arg0;
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index iconText on a nil value");
		}
	}
}
