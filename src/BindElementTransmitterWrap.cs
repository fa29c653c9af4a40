/*
 * Each setter takes the value from stack slot 1 and a RectTransform from slot 2. All six fields
 * are write-only to Lua, because every RegVar passes null as the getter. The type is registered
 * with no base class, so nothing is inherited.
 */
using System;
using LuaInterface;

/// <summary>
/// Lua builds a BindElementTransmitter with New and fills its six rects through the setters; it is a value type,
/// so each setter writes the changed copy back.
/// </summary>
public class BindElementTransmitterWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(BindElementTransmitter), null);
		L.RegFunction("New", _CreateBindElementTransmitter);
		L.RegVar("TextObjectLeft", null, set_TextObjectLeft);
		L.RegVar("TextObjectRight", null, set_TextObjectRight);
		L.RegVar("LineDynamicLeft", null, set_LineDynamicLeft);
		L.RegVar("LineDynamicRight", null, set_LineDynamicRight);
		L.RegVar("StaticLineLeft", null, set_StaticLineLeft);
		L.RegVar("StaticLineRight", null, set_StaticLineRight);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateBindElementTransmitter(IntPtr L)
	{
		// New ignores any arguments and pushes a fresh default value with PushValue, the call
		// ToLua uses for value types.
		ToLua.PushValue(L, new BindElementTransmitter());
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_TextObjectLeft(IntPtr L)
	{
		// o is declared outside the try so the catch can pass the receiver, which is null when
		// slot 1 gave none, along with a message naming the field.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// The cast unboxes a copy, so setting its field leaves the value Lua holds unchanged
			// until SetBack runs.
			BindElementTransmitter obj = (BindElementTransmitter)o;
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)ToLua.CheckObject(L, 2, typeof(UnityEngine.RectTransform));
			obj.TextObjectLeft = arg0;
			// Without this line the assignment would be lost: SetBack writes the changed copy back
			// into slot 1, the value Lua holds.
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TextObjectLeft on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_TextObjectRight(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			BindElementTransmitter obj = (BindElementTransmitter)o;
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)ToLua.CheckObject(L, 2, typeof(UnityEngine.RectTransform));
			obj.TextObjectRight = arg0;
			// The steps are the same as in set_TextObjectLeft: copy, set TextObjectRight, then
			// write the copy back.
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TextObjectRight on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_LineDynamicLeft(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			BindElementTransmitter obj = (BindElementTransmitter)o;
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)ToLua.CheckObject(L, 2, typeof(UnityEngine.RectTransform));
			obj.LineDynamicLeft = arg0;
			// As above, LineDynamicLeft changes only the copy until SetBack writes it to slot 1.
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LineDynamicLeft on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_LineDynamicRight(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			BindElementTransmitter obj = (BindElementTransmitter)o;
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)ToLua.CheckObject(L, 2, typeof(UnityEngine.RectTransform));
			obj.LineDynamicRight = arg0;
			// As above, LineDynamicRight changes only the copy until SetBack writes it to slot 1.
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LineDynamicRight on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_StaticLineLeft(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			BindElementTransmitter obj = (BindElementTransmitter)o;
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)ToLua.CheckObject(L, 2, typeof(UnityEngine.RectTransform));
			obj.StaticLineLeft = arg0;
			// As above, StaticLineLeft changes only the copy until SetBack writes it to slot 1.
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index StaticLineLeft on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_StaticLineRight(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			BindElementTransmitter obj = (BindElementTransmitter)o;
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)ToLua.CheckObject(L, 2, typeof(UnityEngine.RectTransform));
			obj.StaticLineRight = arg0;
			// As above, StaticLineRight changes only the copy until SetBack writes it to slot 1.
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index StaticLineRight on a nil value");
		}
	}
}
