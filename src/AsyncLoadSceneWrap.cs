/*
 * Makes AsyncLoadScene usable from Lua as a MonoBehaviour type with a LoadScene method and a
 * read-only Instance. A C# exception in either call becomes a Lua error.
 */
using System;
using LuaInterface;

public class AsyncLoadSceneWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AsyncLoadScene), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("LoadScene", LoadScene);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LoadScene(IntPtr L)
	{
		try
		{
			// Two arguments are needed because the object itself comes first, as in
			// AsyncLoadScene.Instance:LoadScene(name).
			ToLua.CheckArgsCount(L, 2);
			AsyncLoadScene obj = (AsyncLoadScene)ToLua.CheckObject<AsyncLoadScene>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.LoadScene(arg0);
			return 0;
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
			ToLua.Push(L, AsyncLoadScene.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
