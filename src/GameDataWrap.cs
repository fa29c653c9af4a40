/*
 * Exposes the GameData class to Lua through the ToLua binding layer, so Lua scripts can call its
 * methods and read or write its fields and event. Register must run against a LuaState before any
 * Lua code touches GameData: it opens a class table with System.Object as base, maps each Lua name
 * to a static callback here, and closes the table. Each callback reads the receiver from stack
 * index 1 and any value from index 2, calls the matching GameData member, pushes a result if there
 * is one, and returns how many values it pushed. Exceptions are caught and passed to
 * toluaL_exception, which turns them into Lua errors instead of letting them cross the native
 * boundary.
 */
using System;
using LuaInterface;

public class GameDataWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass and EndClass bracket every registration, so new functions or variables belong
		// between them.
		L.BeginClass(typeof(GameData), typeof(System.Object));
		L.RegFunction("Init", Init);
		L.RegFunction("LoadJson", LoadJson);
		L.RegFunction("StartBinding", StartBinding);
		L.RegFunction("GetDisassemblyTag", GetDisassemblyTag);
		L.RegFunction("GetNormalTextLog", GetNormalTextLog);
		L.RegFunction("LoadListJson", LoadListJson);
		L.RegFunction("DataClear", DataClear);
		// Maps the __tostring metamethod to ToLua's shared helper, so Lua's tostring works on
		// GameData objects.
		L.RegFunction("__tostring", ToLua.op_ToString);
		// RegVar pairs a getter with a setter; a null setter, as for Instance and Data below,
		// makes the name read-only from Lua.
		L.RegVar("CurrentKey", get_CurrentKey, set_CurrentKey);
		L.RegVar("BaseInfoColl", get_BaseInfoColl, set_BaseInfoColl);
		L.RegVar("DisassemblyColl", get_DisassemblyColl, set_DisassemblyColl);
		L.RegVar("InstallationColl", get_InstallationColl, set_InstallationColl);
		L.RegVar("TargetsOrigColl", get_TargetsOrigColl, set_TargetsOrigColl);
		L.RegVar("Instance", get_Instance, null);
		L.RegVar("Data", get_Data, null);
		L.RegVar("PortraitHight", get_PortraitHight, set_PortraitHight);
		L.RegVar("PortraitWidth", get_PortraitWidth, set_PortraitWidth);
		// The event is registered as a variable, with a getter and setter that together emulate +=
		// and -= from Lua.
		L.RegVar("OnDownloadedModelJson", get_OnDownloadedModelJson, set_OnDownloadedModelJson);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the callback for ahead-of-time compiled platforms, where native Lua
	/// calls back into managed code. Init takes only the receiver, so Lua must call it with colon
	/// syntax (obj:Init()).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		try
		{
			// Exactly one argument is allowed; a dot-syntax call that leaves out the receiver
			// fails here.
			ToLua.CheckArgsCount(L, 1);
			GameData obj = (GameData)ToLua.CheckObject<GameData>(L, 1);
			obj.Init();
			// Returning 0 tells Lua the call produced no values.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadJson(IntPtr L)
	{
		try
		{
			// Two arguments: the receiver and the JSON string at index 2.
			ToLua.CheckArgsCount(L, 2);
			GameData obj = (GameData)ToLua.CheckObject<GameData>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.LoadJson(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartBinding(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameData obj = (GameData)ToLua.CheckObject<GameData>(L, 1);
			// The second argument is checked against UnityEngine.GameObject before it is handed to
			// StartBinding.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.StartBinding(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDisassemblyTag(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameData obj = (GameData)ToLua.CheckObject<GameData>(L, 1);
			Transmitter[] o = obj.GetDisassemblyTag();
			// Casting to Array selects the array overload of Push, so Lua receives the Transmitter
			// array as one value.
			ToLua.Push(L, (Array)o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNormalTextLog(IntPtr L)
	{
		try
		{
			// GetNormalTextLog is static, so no receiver is expected and Lua calls it as
			// GameData.GetNormalTextLog().
			ToLua.CheckArgsCount(L, 0);
			string o = GameData.GetNormalTextLog();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadListJson(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameData obj = (GameData)ToLua.CheckObject<GameData>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.LoadListJson(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DataClear(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameData obj = (GameData)ToLua.CheckObject<GameData>(L, 1);
			obj.DataClear();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CurrentKey(IntPtr L)
	{
		try
		{
			// CurrentKey is static, so nothing is read from the stack before the push.
			LuaDLL.lua_pushstring(L, GameData.CurrentKey);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BaseInfoColl(IntPtr L)
	{
		// o is declared outside the try so the catch can pass the receiver to toluaL_exception
		// together with the nil-index message.
		object o = null;

		try
		{
			// ToObject does no type check; if index 1 holds nil, obj is null and the property read
			// throws, which the catch reports.
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			var ret = obj.BaseInfoColl;
			// PushSealed pushes the dictionary as userdata, so Lua holds a reference to the
			// collection, not a table.
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BaseInfoColl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DisassemblyColl(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			var ret = obj.DisassemblyColl;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DisassemblyColl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InstallationColl(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			var ret = obj.InstallationColl;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InstallationColl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TargetsOrigColl(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			var ret = obj.TargetsOrigColl;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TargetsOrigColl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			// Instance is static and read-only from Lua; PushObject handles whatever object the
			// property returns.
			ToLua.PushObject(L, GameData.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Data(IntPtr L)
	{
		try
		{
			ToLua.PushObject(L, GameData.Data);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PortraitHight(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			int ret = obj.PortraitHight;
			// The int is pushed as a Lua integer.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PortraitHight on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PortraitWidth(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			int ret = obj.PortraitWidth;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PortraitWidth on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OnDownloadedModelJson(IntPtr L)
	{
		// The current handlers are not read. A fresh EventObject typed for Action is pushed so
		// that Lua's + and - operators on it can build the add or remove request that
		// set_OnDownloadedModelJson then applies.
		ToLua.Push(L, new EventObject(typeof(Action)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CurrentKey(IntPtr L)
	{
		try
		{
			// The new value sits at index 2; index 1 is not read because CurrentKey is static.
			string arg0 = ToLua.CheckString(L, 2);
			GameData.CurrentKey = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BaseInfoColl(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			// CheckObject requires the exact dictionary type; assigning it replaces the reference
			// held by GameData.
			System.Collections.Generic.Dictionary<string, BaseInfo> arg0 = (System.Collections.Generic.Dictionary<string, BaseInfo>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, BaseInfo>));
			obj.BaseInfoColl = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BaseInfoColl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DisassemblyColl(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			// Same pattern as BaseInfoColl, for the int-keyed Separation dictionary.
			System.Collections.Generic.Dictionary<int, Separation> arg0 = (System.Collections.Generic.Dictionary<int, Separation>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, Separation>));
			obj.DisassemblyColl = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DisassemblyColl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_InstallationColl(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			System.Collections.Generic.Dictionary<int, Installation> arg0 = (System.Collections.Generic.Dictionary<int, Installation>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, Installation>));
			obj.InstallationColl = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InstallationColl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TargetsOrigColl(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			// Transform keys map to Vector3 values; the whole dictionary is replaced, not merged.
			System.Collections.Generic.Dictionary<UnityEngine.Transform, UnityEngine.Vector3> arg0 = (System.Collections.Generic.Dictionary<UnityEngine.Transform, UnityEngine.Vector3>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.Dictionary<UnityEngine.Transform, UnityEngine.Vector3>));
			obj.TargetsOrigColl = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TargetsOrigColl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PortraitHight(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			// luaL_checknumber returns a double, and the cast truncates toward zero: 2.9 becomes 2
			// and -1.5 becomes -1.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.PortraitHight = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PortraitHight on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PortraitWidth(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameData obj = (GameData)o;
			// Same truncation as PortraitHight applies to the width.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.PortraitWidth = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PortraitWidth on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_OnDownloadedModelJson(IntPtr L)
	{
		try
		{
			// Unlike the property setters, the receiver here is type-checked with CheckObject.
			GameData obj = (GameData)ToLua.CheckObject(L, 1, typeof(GameData));
			EventObject arg0 = null;

			// Only userdata is accepted, meaning an EventObject produced by += or -=; assigning a
			// plain Lua function is rejected with the error below.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				arg0 = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'GameData.OnDownloadedModelJson' can only appear on the left hand side of += or -= when used outside of the type 'GameData'");
			}

			// Add subscribes and Sub unsubscribes; any other op leaves the event unchanged and
			// still returns 0.
			if (arg0.op == EventOp.Add)
			{
				// The stored func is cast to System.Action, the event's delegate type, before
				// subscribing.
				System.Action fn = (System.Action)arg0.func;
				obj.OnDownloadedModelJson += fn;
			}
			else if (arg0.op == EventOp.Sub)
			{
				// Removal passes the delegate carried by this EventObject to the event's -=
				// operator.
				System.Action fn = (System.Action)arg0.func;
				obj.OnDownloadedModelJson -= fn;
			}

			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
