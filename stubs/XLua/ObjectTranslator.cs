// Stand-in for xLua (XLua): the object translator, the low-level Lua stack API and wrap registration, emulated over MoonSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using XLua.LuaDLL;

namespace XLua.LuaDLL
{
    using MoonSharp.Interpreter;

    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        static List<DynValue> S(IntPtr L) => LuaState.Of(L).Stack;

        internal static DynValue At(IntPtr L, int idx)
        {
            var s = S(L);
            if (idx < 0) idx += s.Count + 1;
            return idx >= 1 && idx <= s.Count ? s[idx - 1] : null;
        }

        public static int lua_gettop(IntPtr L) => S(L).Count;

        public static LuaTypes lua_type(IntPtr L, int idx)
        {
            var v = At(L, idx);
            if (v == null) return LuaTypes.LUA_TNONE;
            switch (v.Type)
            {
                case DataType.Boolean: return LuaTypes.LUA_TBOOLEAN;
                case DataType.Number: return LuaTypes.LUA_TNUMBER;
                case DataType.String: return LuaTypes.LUA_TSTRING;
                case DataType.Table: return LuaTypes.LUA_TTABLE;
                case DataType.Function:
                case DataType.ClrFunction: return LuaTypes.LUA_TFUNCTION;
                case DataType.UserData: return LuaTypes.LUA_TUSERDATA;
                case DataType.Thread: return LuaTypes.LUA_TTHREAD;
                default: return LuaTypes.LUA_TNIL;
            }
        }

        /// <summary>
        /// A number with a fraction is truncated here, so 3.7 gives 3, and values beyond the int
        /// range wrap. Lua 5.3's lua_tointeger instead returns 0 for a float that is not an exact
        /// integer.
        /// </summary>
        public static int xlua_tointeger(IntPtr L, int idx) => unchecked((int)lua_toint64(L, idx));

        public static long lua_toint64(IntPtr L, int idx) => (long)lua_tonumber(L, idx);

        public static double lua_tonumber(IntPtr L, int idx) => At(L, idx)?.CastToNumber() ?? 0;

        public static bool lua_toboolean(IntPtr L, int idx) => At(L, idx)?.CastToBool() ?? false;

        public static string lua_tostring(IntPtr L, int idx) => At(L, idx)?.CastToString();

        /// <summary>
        /// Lua strings are .NET strings in this stub, so the bytes are rebuilt. If every char is
        /// below 256, each becomes one byte; otherwise the whole string is UTF-8 encoded. Real Lua
        /// returns the stored bytes unchanged.
        /// </summary>
        public static byte[] lua_tobytes(IntPtr L, int idx)
        {
            var s = lua_tostring(L, idx);
            if (s == null) return null;
            return s.All(c => c < 256) ? s.Select(c => (byte)c).ToArray() : Encoding.UTF8.GetBytes(s);
        }

        public static void lua_pushstring(IntPtr L, string s) => S(L).Add(s == null ? DynValue.Nil : DynValue.NewString(s));

        public static void lua_pushnumber(IntPtr L, double n) => S(L).Add(DynValue.NewNumber(n));

        public static void xlua_pushinteger(IntPtr L, int n) => S(L).Add(DynValue.NewNumber(n));

        public static int luaL_error(IntPtr L, string message) => throw new ScriptRuntimeException(message);
    }
}

namespace XLua
{
    using MoonSharp.Interpreter;
    using MoonSharp.Interpreter.Interop;

    public enum LuaTypes
    {
        LUA_TNONE = -1, LUA_TNIL = 0, LUA_TBOOLEAN, LUA_TNUMBER = 3, LUA_TSTRING,
        LUA_TTABLE, LUA_TFUNCTION, LUA_TUSERDATA, LUA_TTHREAD
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    // What an IntPtr L stands for: one call frame (args as stack 1..n, then pushed results) or one registration.
    internal class LuaState
    {
        internal ObjectTranslator Translator;
        internal readonly List<DynValue> Stack = new List<DynValue>();
        internal Wrap Reg;

        internal static LuaState Of(IntPtr L) => (LuaState)GCHandle.FromIntPtr(L).Target;

        internal int Run(Func<IntPtr, int> f)
        {
            var h = GCHandle.Alloc(this);
            try { return f(GCHandle.ToIntPtr(h)); }
            finally { h.Free(); }
        }
    }

    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();

        public ObjectTranslator Find(IntPtr L) => LuaState.Of(L).Translator;
    }

    public partial class ObjectTranslator
    {
        internal readonly Script script;
        internal readonly Dictionary<Type, Table> classes = new Dictionary<Type, Table>();

        internal ObjectTranslator(LuaEnv env)
        {
            script = env.script;
        }

        public void Push(IntPtr L, object o) => LuaState.Of(L).Stack.Add(ToLua(script, o));

        public object FastGetCSObj(IntPtr L, int idx) => Lua.At(L, idx)?.UserData?.Object;

        public object GetObject(IntPtr L, int idx, Type type) => ToType(script, Lua.At(L, idx) ?? DynValue.Nil, type);

        public T GetDelegate<T>(IntPtr L, int idx) where T : Delegate => (T)GetObject(L, idx, typeof(T));

        public void DelayWrapLoader(Type type, Action<IntPtr> loader)
        {
            // The loader runs at once in this stub, with a fresh state. xLua only stores it and
            // runs it the first time Lua touches the type.
            new LuaState { Translator = this }.Run(L => { loader(L); return 0; });
        }

        internal static ObjectTranslator Of(Script s) => LuaEnv.translators.TryGetValue(s, out var t) ? t : null;

        // Calls a wrap function with the given stack; its top n pushed values are the results.
        internal DynValue Invoke(lua_CSFunction f, IEnumerable<DynValue> args)
        {
            var st = new LuaState { Translator = this };
            st.Stack.AddRange(args);
            int n = st.Run(f.Invoke);
            var r = st.Stack.Skip(st.Stack.Count - n).ToArray();
            return n == 0 ? DynValue.Nil : n == 1 ? r[0] : DynValue.NewTuple(r);
        }

        internal DynValue Callback(lua_CSFunction f) => DynValue.NewCallback((c, a) => Invoke(f, a.GetArray()));

        // CS.<path>: a table resolving namespaces, wrapped class tables and static userdata on first use.
        internal DynValue Namespace(string prefix)
        {
            var t = new Table(script);
            t.MetaTable = new Table(script);
            t.MetaTable["__index"] = DynValue.NewCallback((c, a) =>
            {
                var name = prefix + a[1].CastToString();
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(name)).FirstOrDefault(x => x != null);
                var v = type == null ? Namespace(name + ".")
                    : classes.TryGetValue(type, out var cls) ? DynValue.NewTable(cls)
                    : UserData.CreateStatic(new StaticType(UserData.CreateStatic(type).UserData.Descriptor));
                t.Set(a[1], v);
                return v;
            });
            return DynValue.NewTable(t);
        }

        internal static T Run<T>(Func<T> f)
        {
            try { return f(); }
            catch (InterpreterException e) { throw new LuaException(e.DecoratedMessage ?? e.Message, e); }
            catch (Exception e) when (!(e is LuaException)) { throw new LuaException("c# exception:" + e, e); }
        }

        internal static object[] Results(Script s, DynValue r)
        {
            var all = r.Type == DataType.Tuple ? r.Tuple : r.IsVoid() ? new DynValue[0] : new[] { r };
            return all.Length == 0 ? null : all.Select(v => ToClr(s, v)).ToArray();
        }

        internal static DynValue ToLua(Script s, object o)
        {
            switch (o)
            {
                case null: return DynValue.Nil;
                case DynValue d: return d;
                case LuaTable t: return DynValue.NewTable(t.table);
                case LuaFunction f: return f.fn;
                case Delegate d: return DynValue.NewCallback((c, a) => CallDelegate(s, d, a.GetArray()));
                case string _: return DynValue.NewString((string)o);
            }
            return o.GetType().IsPrimitive ? DynValue.FromObject(s, o) : UserData.Create(o) ?? DynValue.FromObject(s, o);
        }

        static DynValue CallDelegate(Script s, Delegate d, DynValue[] args)
        {
            var ps = d.GetType().GetMethod("Invoke").GetParameters();
            try
            {
                return ToLua(s, d.DynamicInvoke(ps.Select((p, i) => ToType(s, i < args.Length ? args[i] : DynValue.Nil, p.ParameterType)).ToArray()));
            }
            catch (TargetInvocationException e)
            {
                throw new ScriptRuntimeException("c# exception:" + e.InnerException);
            }
        }

        internal static object ToClr(Script s, DynValue v)
        {
            switch (v.Type)
            {
                case DataType.Boolean: return v.Boolean;
                case DataType.Number: return v.Number;
                case DataType.String: return v.String;
                case DataType.Table: return new LuaTable(v.Table);
                case DataType.Function:
                case DataType.ClrFunction: return new LuaFunction(s, v);
                case DataType.UserData: return v.UserData.Object ?? v.UserData.Descriptor.Type;
                case DataType.Tuple: return v.Tuple.Length > 0 ? ToClr(s, v.Tuple[0]) : null;
                default: return null;
            }
        }

        internal static object ToType(Script s, DynValue v, Type t)
        {
            if (v.IsNil()) return null;
            var o = ToClr(s, v);
            if (t.IsInstanceOfType(o)) return o;
            if (o is LuaFunction f && typeof(Delegate).IsAssignableFrom(t)) return f.ToDelegate(t);
            return v.ToObject(t);
        }
    }

    // A wrapped type: its registered functions, and the userdata descriptor that serves them to Lua.
    internal class Wrap : IUserDataDescriptor
    {
        internal readonly Dictionary<string, lua_CSFunction>[] Funcs =
            { new Dictionary<string, lua_CSFunction>(), new Dictionary<string, lua_CSFunction>(), new Dictionary<string, lua_CSFunction>() };
        internal readonly Dictionary<string, DynValue> Fields = new Dictionary<string, DynValue>();
        internal lua_CSFunction Creator;
        IUserDataDescriptor baseMembers;

        internal Wrap(Type t)
        {
            Type = t;
        }

        public string Name => Type.FullName;

        public Type Type { get; }

        IUserDataDescriptor Base => baseMembers ?? (baseMembers = new StandardUserDataDescriptor(Type, InteropAccessMode.Reflection));

        lua_CSFunction Find(int idx, DynValue key) => Funcs[idx].TryGetValue(key.CastToString() ?? "", out var f) ? f : null;

        public DynValue Index(Script script, object obj, DynValue index, bool isDirectIndexing)
        {
            var tr = ObjectTranslator.Of(script);
            var m = Find(Utils.METHOD_IDX, index);
            if (m != null) return tr.Callback(m);
            var g = Find(Utils.GETTER_IDX, index);
            return g != null ? tr.Invoke(g, new[] { UserData.Create(obj, this) }) : Base.Index(script, obj, index, isDirectIndexing);
        }

        public bool SetIndex(Script script, object obj, DynValue index, DynValue value, bool isDirectIndexing)
        {
            var f = Find(Utils.SETTER_IDX, index);
            if (f == null) return Base.SetIndex(script, obj, index, value, isDirectIndexing);
            ObjectTranslator.Of(script).Invoke(f, new[] { UserData.Create(obj, this), value });
            return true;
        }

        public string AsString(object obj) => obj.ToString();

        public DynValue MetaIndex(Script script, object obj, string metaname) => null;

        public bool IsTypeCompatible(Type type, object obj) => type.IsInstanceOfType(obj);
    }

    // Static userdata of an unwrapped type, callable as its constructor: CS.UnityEngine.GameObject("name").
    internal class StaticType : IUserDataDescriptor
    {
        readonly IUserDataDescriptor d;

        internal StaticType(IUserDataDescriptor inner)
        {
            d = inner;
        }

        public string Name => d.Name;

        public Type Type => d.Type;

        public DynValue Index(Script script, object obj, DynValue index, bool isDirectIndexing) => d.Index(script, obj, index, isDirectIndexing);

        public bool SetIndex(Script script, object obj, DynValue index, DynValue value, bool isDirectIndexing) =>
            d.SetIndex(script, obj, index, value, isDirectIndexing);

        public string AsString(object obj) => d.AsString(obj);

        public DynValue MetaIndex(Script script, object obj, string metaname) => metaname != "__call" ? d.MetaIndex(script, obj, metaname)
            : DynValue.NewCallback((c, a) => d.Index(script, null, DynValue.NewString("__new"), true).Callback.Invoke(c, a.GetArray(1)));

        public bool IsTypeCompatible(Type type, object obj) => d.IsTypeCompatible(type, obj);
    }

    public static class Utils
    {
        public const int METHOD_IDX = 0, GETTER_IDX = 1, SETTER_IDX = 2, CLS_IDX = 3;

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count, int type_id = -1)
        {
            // The counts and type_id are ignored; the Wrap's dictionaries grow as functions are
            // registered.
            LuaState.Of(L).Reg = new Wrap(type);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            var st = LuaState.Of(L);
            if (idx == CLS_IDX) st.Reg.Fields[name] = st.Translator.Callback(func);
            else st.Reg.Funcs[idx][name] = func;
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer,
            lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            // The indexers, base_type and the array indexers are ignored. A key that misses the
            // registered methods, getters and setters goes to Wrap's reflection descriptor instead
            // of to xLua's indexer and base-type chain.
            UserData.RegisterType(type, LuaState.Of(L).Reg);
        }

        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            var st = LuaState.Of(L);
            if (st.Reg == null) st.Reg = new Wrap(type);
            st.Reg.Creator = creator;
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            LuaState.Of(L).Reg.Fields[name] = ObjectTranslator.ToLua(translator.script, obj);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            var w = LuaState.Of(L).Reg;
            var t = new Table(translator.script);
            foreach (var f in w.Fields) t[f.Key] = f.Value;
            t.MetaTable = new Table(translator.script);
            // The class table gets only a __call metamethod. Static getters and setters, which
            // xLua serves through the class table's __index and __newindex, have no slot here.
            if (w.Creator != null) t.MetaTable["__call"] = translator.Callback(w.Creator);
            translator.classes[type] = t;
        }
    }
}
