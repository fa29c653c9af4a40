// Stand-in for ToLua's ToLua, TypeChecker, TypeTraits and StackTraits (the ToLua plug-in is not available outside Unity): moving C# values to and from the Lua stack.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// Pushes C# values to Lua and reads them back. A C# object in Lua is a full userdata holding an
    /// int index into a static object table; its metatable has the error marker as a key.
    /// </summary>
    public static class ToLua
    {
        static readonly List<object> objects = new List<object>();
        static readonly Stack<int> freeSlots = new Stack<int>();

        /// <summary>Throws LuaException unless exactly count values are on the stack.</summary>
        public static void CheckArgsCount(IntPtr L, int count)
        {
            int top = LuaDLL.lua_gettop(L);
            if (top != count)
            {
                throw new LuaException($"no overload for method takes '{top}' arguments");
            }
        }

        /// <summary>Same as CheckObject(L, pos, typeof(T)).</summary>
        public static object CheckObject<T>(IntPtr L, int pos) => CheckObject(L, pos, typeof(T));

        /// <summary>The object at pos when it is an instance of type (nil: null for reference types); else throws.</summary>
        public static object CheckObject(IntPtr L, int pos, Type type)
        {
            Lua lua = Lua.FromIntPtr(L);
            if (lua.IsNil(pos) && !type.IsValueType)
            {
                return null;
            }
            object obj = ToObject(L, pos);
            if (obj != null && type.IsInstanceOfType(obj))
            {
                return obj;
            }
            throw new LuaException($"bad argument #{pos} (expected {type.FullName}, got {Describe(lua, pos, obj)})");
        }

        /// <summary>A string, a number as text, or null for nil; throws for anything else.</summary>
        public static string CheckString(IntPtr L, int pos)
        {
            Lua lua = Lua.FromIntPtr(L);
            LuaType t = lua.Type(pos);
            if (t == LuaType.String || t == LuaType.Number || t == LuaType.Nil)
            {
                return lua.ToString(pos, false);
            }
            throw new LuaException($"bad argument #{pos} (expected string, got {Describe(lua, pos, ToObject(L, pos))})");
        }

        /// <summary>bool, double, string, the stored object of our userdata, or null.</summary>
        public static object ToObject(IntPtr L, int pos)
        {
            Lua lua = Lua.FromIntPtr(L);
            switch (lua.Type(pos))
            {
                case LuaType.Boolean:
                    return lua.ToBoolean(pos);
                case LuaType.Number:
                    return lua.ToNumber(pos);
                case LuaType.String:
                    return lua.ToString(pos, false);
                case LuaType.UserData:
                    return TryGetSlot(lua, pos, out int slot) ? objects[slot] : null;
                default:
                    return null;
            }
        }

        /// <summary>Pushes any value, choosing the Lua representation from its runtime type.</summary>
        public static void Push(IntPtr L, object value)
        {
            Lua lua = Lua.FromIntPtr(L);
            switch (value)
            {
                case null:
                case UnityEngine.Object uo when !uo:
                    lua.PushNil();
                    break;
                case string s:
                    lua.PushString(s);
                    break;
                case bool b:
                    lua.PushBoolean(b);
                    break;
                case float or double or decimal:
                    lua.PushNumber(Convert.ToDouble(value));
                    break;
                case sbyte or byte or short or ushort or int or uint or long or ulong:
                    lua.PushInteger(Convert.ToInt64(value));
                    break;
                default:
                    PushUserData(lua, value);
                    break;
            }
        }

        /// <summary>Same as Push.</summary>
        public static void PushObject(IntPtr L, object obj) => Push(L, obj);

        /// <summary>Same as Push.</summary>
        public static void PushSealed<T>(IntPtr L, T obj) => Push(L, obj);

        /// <summary>Pushes a boxed copy of a value.</summary>
        public static void PushValue<T>(IntPtr L, T value) => Push(L, value);

        /// <summary>Replaces the object stored for the userdata at pos (a changed value-type copy).</summary>
        public static void SetBack(IntPtr L, int pos, object obj)
        {
            if (TryGetSlot(Lua.FromIntPtr(L), pos, out int slot))
            {
                objects[slot] = obj;
            }
        }

        /// <summary>__tostring: pushes ToString() of the object in slot 1.</summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            object obj = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, obj == null ? "null" : obj.ToString());
            return 1;
        }

        // __gc: frees the object slot of the userdata in slot 1.
        internal static int Collect(IntPtr L)
        {
            if (TryGetSlot(Lua.FromIntPtr(L), 1, out int slot))
            {
                objects[slot] = null;
                freeSlots.Push(slot);
            }
            return 0;
        }

        // __eq: object.Equals, or UnityEngine.Object's == when both are engine objects.
        internal static int Equal(IntPtr L)
        {
            object a = ToObject(L, 1);
            object b = ToObject(L, 2);
            LuaDLL.lua_pushboolean(L, a is UnityEngine.Object ua && b is UnityEngine.Object ub ? ua == ub : Equals(a, b));
            return 1;
        }

        // __index of a System.Array: Length, or the 0-based element; out of range is an error.
        internal static int ArrayIndex(IntPtr L)
        {
            Lua lua = Lua.FromIntPtr(L);
            Array array = (Array)ToObject(L, 1);
            if (lua.Type(2) == LuaType.Number)
            {
                long i = lua.ToInteger(2);
                if (i < 0 || i >= array.Length)
                {
                    return LuaDLL.luaL_throw(L, $"array index {i} out of range (Length {array.Length})");
                }
                Push(L, array.GetValue(i));
            }
            else if (lua.Type(2) == LuaType.String && lua.ToString(2, false) == "Length")
            {
                lua.PushInteger(array.Length);
            }
            else
            {
                lua.PushNil();
            }
            return 1;
        }

        // Stores value in a slot and pushes a userdata for it with the metatable for its kind.
        static void PushUserData(Lua lua, object value)
        {
            if (!freeSlots.TryPop(out int slot))
            {
                slot = objects.Count;
                objects.Add(null);
            }
            objects[slot] = value;
            Marshal.WriteInt32(lua.NewUserData(sizeof(int)), slot);
            if (value is Array || value is EventObject || !LuaState.current.PushClass(lua, value.GetType()))
            {
                LuaState.PushApi(lua, value is Array ? "array" : value is EventObject ? "event" : "bare");
            }
            lua.SetMetaTable(-2);
        }

        // True when pos holds one of our userdata (its metatable has the marker as a key).
        static bool TryGetSlot(Lua lua, int pos, out int slot)
        {
            slot = -1;
            pos = lua.AbsIndex(pos);
            if (lua.Type(pos) != LuaType.UserData || !lua.GetMetaTable(pos))
            {
                return false;
            }
            LuaState.PushMarker(lua);
            bool ours = lua.RawGet(-2) != LuaType.Nil;
            lua.Pop(2);
            if (ours)
            {
                slot = Marshal.ReadInt32(lua.ToUserData(pos));
            }
            return ours;
        }

        static string Describe(Lua lua, int pos, object obj)
        {
            return lua.Type(pos) == LuaType.UserData && obj != null ? obj.GetType().FullName : lua.TypeName(pos);
        }
    }

    /// <summary>Argument type tests the wraps use to pick an overload.</summary>
    public static class TypeChecker
    {
        /// <summary>TypeTraits&lt;T&gt;.Check at pos.</summary>
        public static bool CheckTypes<T>(IntPtr L, int pos) => TypeTraits<T>.Check(L, pos);

        /// <summary>T1 at pos and T2 at pos + 1.</summary>
        public static bool CheckTypes<T1, T2>(IntPtr L, int pos) => TypeTraits<T1>.Check(L, pos) && TypeTraits<T2>.Check(L, pos + 1);

        /// <summary>True when pos holds a value of exactly the enum type.</summary>
        public static bool CheckEnumType(Type type, IntPtr L, int pos) => ToLua.ToObject(L, pos)?.GetType() == type;

        /// <summary>Plain check: nil for reference types, matching userdata, string, number or boolean.</summary>
        public static bool CheckType(Type type, IntPtr L, int pos)
        {
            switch (Lua.FromIntPtr(L).Type(pos))
            {
                case LuaType.Nil:
                    return !type.IsValueType;
                case LuaType.UserData:
                    return type.IsInstanceOfType(ToLua.ToObject(L, pos));
                case LuaType.String:
                    return type.IsAssignableFrom(typeof(string));
                case LuaType.Number:
                    TypeCode code = Type.GetTypeCode(type);
                    return !type.IsEnum && code >= TypeCode.SByte && code <= TypeCode.Double;
                case LuaType.Boolean:
                    return type.IsAssignableFrom(typeof(bool));
                default:
                    return false;
            }
        }
    }

    /// <summary>Per-type argument check, replaceable by a wrap (an enum sets CheckEnumType).</summary>
    public static class TypeTraits<T>
    {
        /// <summary>Defaults to TypeChecker.CheckType(typeof(T), L, pos).</summary>
        public static Func<IntPtr, int, bool> Check = (L, pos) => TypeChecker.CheckType(typeof(T), L, pos);
    }

    /// <summary>Per-type push and read, replaceable by a wrap.</summary>
    public static class StackTraits<T>
    {
        /// <summary>Defaults to ToLua.Push.</summary>
        public static Action<IntPtr, T> Push = (L, value) => ToLua.Push(L, value);

        /// <summary>Defaults to (T)ToLua.CheckObject(L, pos, typeof(T)).</summary>
        public static Func<IntPtr, int, T> Check = (L, pos) => (T)ToLua.CheckObject(L, pos, typeof(T));
    }
}
