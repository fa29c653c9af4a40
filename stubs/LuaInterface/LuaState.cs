// Stand-in for ToLua's LuaState (the ToLua plug-in is not available outside Unity): a KeraLua state with class registration, files, strings and calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// The process's Lua state. Wraps register classes and enums on it; the host runs files and calls
    /// global functions. Member lookup on C# objects is done by the Lua chunk in Prelude.
    /// </summary>
    public class LuaState
    {
        /// <summary>The state most recently created; the process has one.</summary>
        internal static LuaState current;

        // Every delegate handed to Lua stays referenced here so the GC never frees it.
        static readonly List<Delegate> keep = new List<Delegate>();

        readonly Lua lua;
        readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        readonly Dictionary<IntPtr, Action> handlers = new Dictionary<IntPtr, Action>();
        readonly List<string> searchDirs = new List<string>();
        int classRef;

        // Run once per state with the internal callbacks; returns the api table. wrap() turns results
        // starting with the marker into error(message, 2). Class tables are the instances' metatables
        // and get a metatable of their own for static access; info[cls] holds getters, setters, base.
        const string Prelude = """
            local gc, tostr, eq, aindex, evadd, evsub = ...
            local rawget, rawset, rawequal, error, tostring = rawget, rawset, rawequal, error, tostring
            local marker, info, api = {}, {}, {}

            local function pass(first, ...)
                if rawequal(first, marker) then error((...), 2) end
                return first, ...
            end
            local function wrap(f) return function(...) return pass(f(...)) end end
            gc, tostr, eq = wrap(gc), wrap(tostr), wrap(eq)

            local function lookup(c, obj, key)
                repeat
                    local v = rawget(c, key)
                    if v ~= nil then return v end
                    local g = info[c].get[key]
                    if g then return g(obj) end
                    c = info[c].base
                until c == nil
            end
            local function assign(c, obj, key, value)
                local readonly = false
                repeat
                    local s = info[c].set[key]
                    if s then return s(obj, value) end
                    readonly = readonly or info[c].get[key] ~= nil
                    c = info[c].base
                until c == nil
                if readonly then error('property ' .. tostring(key) .. ' is read-only', 2) end
                error('field or property ' .. tostring(key) .. ' does not exist', 2)
            end

            function api.newclass(cls, base, path)
                info[cls] = info[cls] or { get = {}, set = {} }
                info[cls].base = base
                local function index(o, k) return lookup(cls, o, k) end
                local function newindex(o, k, v) return assign(cls, o, k, v) end
                local defaults = { __gc = gc, __tostring = tostr, __eq = eq, __index = index, __newindex = newindex }
                for k, v in pairs(defaults) do
                    if rawget(cls, k) == nil then rawset(cls, k, v) end
                end
                rawset(cls, marker, true)
                setmetatable(cls, { __index = index, __newindex = newindex })
                local t = _G
                for part in path:gmatch('([^.]+)%.') do
                    if rawget(t, part) == nil then rawset(t, part, {}) end
                    t = rawget(t, part)
                end
                rawset(t, path:match('[^.]+$'), cls)
            end
            function api.regfunc(cls, name, f) rawset(cls, name, wrap(f)) end
            function api.regvar(cls, name, get, set)
                info[cls].get[name] = get and wrap(get)
                info[cls].set[name] = set and wrap(set)
            end
            function api.find(name)
                local v = _G
                for part in name:gmatch('[^.]+') do
                    if type(v) ~= 'table' then return nil end
                    v = v[part]
                end
                return v
            end
            api.marker = marker
            api.bare = { __gc = gc, __tostring = tostr, __eq = eq, [marker] = true }
            api.array = { __gc = gc, __tostring = tostr, __eq = eq, __index = wrap(aindex), __len = function(a) return a.Length end, [marker] = true }
            api.event = { __gc = gc, __tostring = tostr, __add = wrap(evadd), __sub = wrap(evsub), [marker] = true }
            return api
            """;

        /// <summary>Opens a Lua state with the standard libraries and the lookup machinery.</summary>
        public LuaState()
        {
            lua = new Lua();
            lua.Encoding = Encoding.UTF8;
            current = this;
            Check(lua.LoadString(Prelude, "tolua"));
            LuaCSFunction add = L => Combine(L, EventOp.Add);
            LuaCSFunction sub = L => Combine(L, EventOp.Sub);
            foreach (LuaCSFunction f in new LuaCSFunction[] { ToLua.Collect, ToLua.op_ToString, ToLua.Equal, ToLua.ArrayIndex, add, sub })
            {
                PushFunction(f);
            }
            Check(lua.PCall(6, 1, 0));
            lua.GetField(-1, "marker");
            lua.SetField((int)LuaRegistry.Index, "tolua.marker");
            lua.SetField((int)LuaRegistry.Index, "tolua.api");
        }

        /// <summary>Adds dir/?.lua to package.path (for require) and dir to DoFile's search list.</summary>
        public void AddSearchPath(string dir)
        {
            searchDirs.Add(dir);
            lua.GetGlobal("package");
            lua.PushString(Path.Combine(dir, "?.lua") + ";");
            lua.GetField(-2, "path");
            lua.Concat(2);
            lua.SetField(-2, "path");
            lua.Pop(1);
        }

        /// <summary>Runs a file found in the search paths (with or without ".lua"), else at fileName itself.</summary>
        public void DoFile(string fileName)
        {
            IEnumerable<string> paths = searchDirs.SelectMany(d => new[] { Path.Combine(d, fileName), Path.Combine(d, fileName + ".lua") });
            string path = paths.Append(fileName).FirstOrDefault(File.Exists);
            if (path == null)
            {
                throw new LuaException($"cannot find {fileName} in the search paths");
            }
            Run(lua.LoadFile(path));
        }

        /// <summary>Runs a chunk of Lua source.</summary>
        public void DoString(string chunk, string chunkName = "chunk") => Run(lua.LoadString(chunk, chunkName));

        /// <summary>Calls a global or dotted ("Module.Func") function: null when it is not a function, else all its results.</summary>
        public object[] Call(string funcName, params object[] args)
        {
            int top = lua.GetTop();
            try
            {
                PushApi(lua, "find");
                lua.PushString(funcName);
                Check(lua.PCall(1, 1, 0));
                if (lua.Type(-1) != LuaType.Function)
                {
                    return null;
                }
                foreach (object arg in args)
                {
                    ToLua.Push(lua.Handle, arg);
                }
                Check(lua.PCall(args.Length, -1, 0));
                object[] results = new object[lua.GetTop() - top];
                for (int i = 0; i < results.Length; i++)
                {
                    results[i] = ToLua.ToObject(lua.Handle, top + 1 + i);
                }
                return results;
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        /// <summary>Starts (or reopens) the class table of t, reachable as a global at t's full name; name is ignored.</summary>
        public void BeginClass(Type t, Type baseType, string name = null)
        {
            if (!classes.TryGetValue(t, out classRef))
            {
                lua.NewTable();
                classRef = lua.Ref(LuaRegistry.Index);
                classes[t] = classRef;
            }
            PushApi(lua, "newclass");
            lua.RawGetInteger(LuaRegistry.Index, classRef);
            if (!PushClass(lua, baseType))
            {
                lua.PushNil();
            }
            lua.PushString(t.FullName.Replace('+', '.'));
            Check(lua.PCall(3, 0, 0));
        }

        /// <summary>Stores a function (or a metamethod such as __eq) in the current class table.</summary>
        public void RegFunction(string name, LuaCSFunction f)
        {
            PushApi(lua, "regfunc");
            lua.RawGetInteger(LuaRegistry.Index, classRef);
            lua.PushString(name);
            PushFunction(f);
            Check(lua.PCall(3, 0, 0));
        }

        /// <summary>Registers a property of the current class; get or set may be null.</summary>
        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            PushApi(lua, "regvar");
            lua.RawGetInteger(LuaRegistry.Index, classRef);
            lua.PushString(name);
            PushFunction(get);
            PushFunction(set);
            Check(lua.PCall(4, 0, 0));
        }

        /// <summary>Ends the current class.</summary>
        public void EndClass() => classRef = 0;

        /// <summary>Starts the table of an enum type; its values are registered with RegVar.</summary>
        public void BeginEnum(Type t) => BeginClass(t, null);

        /// <summary>Ends the current enum.</summary>
        public void EndEnum() => EndClass();

        /// <summary>Pushes the unique error marker kept in the registry.</summary>
        internal static void PushMarker(Lua L) => L.GetField(LuaRegistry.Index, "tolua.marker");

        /// <summary>Pushes a field of the prelude's api table (a helper or a shared metatable).</summary>
        internal static void PushApi(Lua L, string name)
        {
            L.GetField(LuaRegistry.Index, "tolua.api");
            L.GetField(-1, name);
            L.Remove(-2);
        }

        /// <summary>Pushes the class table of the nearest registered type in t's chain; false (nothing pushed) when none.</summary>
        internal bool PushClass(Lua L, Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (classes.TryGetValue(t, out int r))
                {
                    L.RawGetInteger(LuaRegistry.Index, r);
                    return true;
                }
            }
            return false;
        }

        // Pushes f as a C function (nil for null) behind a catch-all, so no exception leaves a callback.
        void PushFunction(LuaCSFunction f)
        {
            if (f == null)
            {
                lua.PushNil();
                return;
            }
            LuaFunction fn = L =>
            {
                try
                {
                    return f(L);
                }
                catch (Exception e)
                {
                    return LuaDLL.toluaL_exception(L, e);
                }
            };
            keep.Add(fn);
            lua.PushCFunction(fn);
        }

        // Checks the load status, then runs the loaded chunk.
        void Run(LuaStatus loadStatus)
        {
            Check(loadStatus);
            Check(lua.PCall(0, 0, 0));
        }

        // Throws LuaException with the error message on top of the stack (popping it) unless OK.
        void Check(LuaStatus status)
        {
            if (status != LuaStatus.OK)
            {
                string message = lua.ToString(-1, false);
                lua.Pop(1);
                throw new LuaException(message);
            }
        }

        // ev + fn / ev - fn: records op and the Action for fn on ev, and returns ev.
        static int Combine(IntPtr L, EventOp op)
        {
            Lua lua = Lua.FromIntPtr(L);
            EventObject ev = (EventObject)ToLua.ToObject(L, 1);
            if (lua.Type(2) != LuaType.Function)
            {
                return LuaDLL.luaL_throw(L, "an event can only be combined with a function: ev + fn or ev - fn");
            }
            ev.op = op;
            ev.func = current.GetHandler(lua, 2);
            lua.PushCopy(1);
            return 1;
        }

        // One Action per Lua function (keyed by its pointer; a registry ref keeps the function alive),
        // so `-` hands back the instance `+` made.
        Action GetHandler(Lua L, int pos)
        {
            IntPtr key = L.ToPointer(pos);
            if (!handlers.TryGetValue(key, out Action action))
            {
                L.PushCopy(pos);
                int fnRef = L.Ref(LuaRegistry.Index);
                action = () => Invoke(fnRef);
                handlers[key] = action;
            }
            return action;
        }

        // Calls a referenced Lua function; errors are logged, never thrown.
        void Invoke(int fnRef)
        {
            int top = lua.GetTop();
            lua.RawGetInteger(LuaRegistry.Index, fnRef);
            if (lua.PCall(0, 0, 0) != LuaStatus.OK)
            {
                UnityEngine.Debug.LogError(lua.ToString(-1, false));
            }
            lua.SetTop(top);
        }
    }
}
