/*
 * Exposes DataInfo to Lua through the ToLua binding layer. Register declares the class with a
 * constructor, a string conversion and seven read-only fields. Each callback reads its arguments
 * from the Lua stack and pushes one result back. The constructor picks its overload only by
 * argument count. Getters expect the DataInfo instance in stack slot 1, and any C# exception is
 * turned into a Lua error.
 */
using System;
using LuaInterface;
using Object = UnityEngine.Object;


public class DataInfoWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass and EndClass must bracket every registration below, or the functions and
		// fields are not attached to the DataInfo class table.
		L.BeginClass(typeof(DataInfo), typeof(System.Object), null);
		L.RegFunction("New", _CreateDataInfo);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Passing null as the setter makes each field read-only from Lua, since assignment has no
		// C# handler.
		L.RegVar("TitleInfo", get_TitleInfo, null);
		L.RegVar("UiAbUrl", get_UiAbUrl, null);
		L.RegVar("DisaVideo", get_DisaVideo, null);
		L.RegVar("InstallVideo", get_InstallVideo, null);
		L.RegVar("YuanLiVideo", get_YuanLiVideo, null);
		L.RegVar("ModelAbUrl", get_ModelAbUrl, null);
		L.RegVar("CameraLevel", get_CameraLevel, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int _CreateDataInfo(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// For example, DataInfo.New(json) has one argument and takes the JsonData branch, and
			// a call with six arguments takes the string branch. A call with zero, two or seven
			// arguments falls through to the error.
			if (count == 1)
			{
				LitJson.JsonData arg0 = (LitJson.JsonData)ToLua.CheckObject<LitJson.JsonData>(L, 1);
				DataInfo obj = new DataInfo(arg0);
				ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 6)
			{
				// Stack slots 1 to 6 map positionally onto the six constructor parameters.
				System.String arg0 = ToLua.CheckString(L, 1);
				System.String arg1 = ToLua.CheckString(L, 2);
				System.String arg2 = ToLua.CheckString(L, 3);
				System.String arg3 = ToLua.CheckString(L, 4);
				System.String arg4 = ToLua.CheckString(L, 5);
				System.String arg5 = ToLua.CheckString(L, 6);
				DataInfo obj = new DataInfo(arg0, arg1, arg2, arg3, arg4, arg5);
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DataInfo.New");
			}
		}
		catch (Exception e)
		{
			// Converting the exception here keeps it from unwinding through native Lua frames.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_TitleInfo(IntPtr L)
	{
		// o is declared outside the try so the catch can pass it to toluaL_exception, which uses
		// it to choose between the nil-index message and the caught exception.
		object o = null;

		try
		{
			// Slot 1 holds the object being indexed, because Lua passes it as the first argument
			// of a field access.
			o = ToLua.ToObject(L, 1);
			DataInfo obj = (DataInfo)o;
			System.String ret = obj.TitleInfo;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TitleInfo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_UiAbUrl(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DataInfo obj = (DataInfo)o;
			System.String ret = obj.UiAbUrl;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UiAbUrl on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_DisaVideo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DataInfo obj = (DataInfo)o;
			System.String ret = obj.DisaVideo;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DisaVideo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_InstallVideo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DataInfo obj = (DataInfo)o;
			System.String ret = obj.InstallVideo;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InstallVideo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_YuanLiVideo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DataInfo obj = (DataInfo)o;
			System.String ret = obj.YuanLiVideo;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index YuanLiVideo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_ModelAbUrl(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DataInfo obj = (DataInfo)o;
			System.String ret = obj.ModelAbUrl;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ModelAbUrl on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_CameraLevel(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DataInfo obj = (DataInfo)o;
			System.Int32 ret = obj.CameraLevel;
			// CameraLevel is the only integer field, so it is pushed with lua_pushinteger instead
			// of lua_pushstring.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index CameraLevel on a nil value");
		}
	}
}
