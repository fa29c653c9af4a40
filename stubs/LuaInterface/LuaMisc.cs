// Stand-in for ToLua's small support types (the ToLua plug-in is not available outside Unity): attributes, Lua_Debug, LuaException, EventObject.
using System;

namespace LuaInterface
{
    /// <summary>Marks a method as a native callback (needed for AOT in Unity; informative here).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        /// <summary>Names the delegate type the method is called through.</summary>
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    /// <summary>Marks a byte[] field as a Lua byte buffer (informative here).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LuaByteBufferAttribute : Attribute
    {
    }

    /// <summary>Lua debug record; only used as a type in LuaHookFunc.</summary>
    public struct Lua_Debug
    {
    }

    /// <summary>Raised on bad arguments, and by LuaState when Lua code fails.</summary>
    public class LuaException : Exception
    {
        /// <summary>Creates the exception with Lua's (or the check's) message.</summary>
        public LuaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Result of <c>ev + fn</c> or <c>ev - fn</c> in Lua, handed to an event setter. Only System.Action
    /// events are supported: func is an Action that calls the Lua function.
    /// </summary>
    public class EventObject
    {
        /// <summary>Add for <c>+</c>, Sub for <c>-</c>.</summary>
        public EventOp op = EventOp.None;

        /// <summary>The handler to add or remove; the same Action for the same Lua function.</summary>
        public Delegate func;

        /// <summary>Creates an empty event operand for the given delegate type.</summary>
        public EventObject(Type delegateType)
        {
        }
    }
}
