/*
 * Registers Base with a Lua state as a class deriving from MonoBehaviour, giving it equality and
 * string-conversion metamethods.
 */
using System;
using UnityEngine;

 public class BaseWrap
{
	static LuaInterface.LuaCSFunction op_EqualityFuncPtr = new LuaInterface.LuaCSFunction(op_Equality);
	static LuaInterface.LuaCSFunction tostringFuncPtr = new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString);

	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(Base), typeof(MonoBehaviour), null);
		L.RegFunction("__eq", op_EqualityFuncPtr);
		L.RegFunction("__tostring", tostringFuncPtr);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);

			UnityEngine.Object lhs = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object rhs = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Unity's overloaded == is used, so a destroyed object compares equal to null.
			bool o = lhs == rhs;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			// Failures such as a wrong argument count or a failed cast become a Lua error.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
