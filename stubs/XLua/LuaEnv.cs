// Stand-in for xLua (XLua): the Lua environment, tables, functions and value conversions, over MoonSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace XLua
{
    using MoonSharp.Interpreter;
    using MoonSharp.Interpreter.Interop;

    public class LuaException : Exception
    {
        public LuaException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Unlike xLua's LuaEnv, this stub has no Dispose or Tick.
    /// </summary>
    public class LuaEnv
    {
        static readonly List<Action<LuaEnv, ObjectTranslator>> initers = new List<Action<LuaEnv, ObjectTranslator>>();
        internal static readonly ConditionalWeakTable<Script, ObjectTranslator> translators = new ConditionalWeakTable<Script, ObjectTranslator>();
        internal readonly Script script;
        public readonly ObjectTranslator translator;

        public LuaTable Global { get; }

        static LuaEnv()
        {
            UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
            var c = Script.GlobalOptions.CustomConverters;
            c.SetScriptToClrCustomConversion(DataType.Function, typeof(LuaFunction), v => new LuaFunction(v.Function.OwnerScript, v));
            c.SetScriptToClrCustomConversion(DataType.Table, typeof(LuaTable), v => new LuaTable(v.Table));
            c.SetScriptToClrCustomConversion(DataType.Table, typeof(object[]),
                v => Enumerable.Range(1, v.Table.Length).Select(i => ObjectTranslator.ToClr(v.Table.OwnerScript, v.Table.Get(i))).ToArray());
            c.SetClrToScriptCustomConversion(typeof(LuaTable), (s, o) => DynValue.NewTable(((LuaTable)o).table));
            c.SetClrToScriptCustomConversion(typeof(LuaFunction), (s, o) => ((LuaFunction)o).fn);
        }

        public LuaEnv()
        {
            script = new Script(CoreModules.Preset_Complete);
            translator = new ObjectTranslator(this);
            translators.Add(script, translator);
            Global = new LuaTable(script.Globals);
            script.Globals["CS"] = translator.Namespace("");
            Action<LuaEnv, ObjectTranslator>[] all;
            lock (initers) all = initers.ToArray();
            foreach (var init in all) init(this, translator);
        }

        public static void AddIniter(Action<LuaEnv, ObjectTranslator> initer)
        {
            lock (initers) initers.Add(initer);
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            return ObjectTranslator.Run(() => ObjectTranslator.Results(script, script.DoString(chunk, env?.table, chunkName)));
        }
    }

    public class LuaTable
    {
        internal readonly Table table;

        internal LuaTable(Table t)
        {
            table = t;
        }

        Script S => table.OwnerScript;

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            var v = Lookup(table, ObjectTranslator.ToLua(S, key));
            value = v.IsNil() ? default(TValue) : (TValue)ObjectTranslator.ToType(S, v, typeof(TValue));
        }

        public TValue Get<TValue>(string key)
        {
            Get(key, out TValue v);
            return v;
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            table.Set(ObjectTranslator.ToLua(S, key), ObjectTranslator.ToLua(S, value));
        }

        public object this[string field]
        {
            get { return Get<object>(field); }
            set { Set(field, value); }
        }

        public object this[object field]
        {
            get { Get(field, out object v); return v; }
            set { Set(field, value); }
        }

        // Raw get, then the metatable's __index (table or function) as Lua's t[k] does.
        static DynValue Lookup(Table t, DynValue k)
        {
            var v = t.RawGet(k) ?? DynValue.Nil;
            var idx = t.MetaTable?.RawGet("__index");
            if (!v.IsNil() || idx == null) return v;
            return idx.Type == DataType.Table ? Lookup(idx.Table, k) : t.OwnerScript.Call(idx, DynValue.NewTable(t), k).ToScalar();
        }
    }

    /// <summary>
    /// xLua's LuaFunction is disposable; this stub's is not.
    /// </summary>
    public class LuaFunction
    {
        internal readonly DynValue fn;
        readonly Script script;

        internal LuaFunction(Script s, DynValue f)
        {
            script = s;
            fn = f;
        }

        public object[] Call(params object[] args)
        {
            return ObjectTranslator.Run(() => ObjectTranslator.Results(script, Raw(args)));
        }

        DynValue Raw(object[] args)
        {
            return script.Call(fn, (args ?? new object[0]).Select(a => ObjectTranslator.ToLua(script, a)).ToArray());
        }

        // Body of delegates made from this function: first result converted to the return type.
        internal object Invoke(Type ret, object[] args)
        {
            var r = ObjectTranslator.Run(() => Raw(args).ToScalar());
            if (ret == typeof(void)) return null;
            return r.IsNil() ? (ret.IsValueType ? Activator.CreateInstance(ret) : null) : ObjectTranslator.ToType(script, r, ret);
        }

        internal Delegate ToDelegate(Type t)
        {
            var m = t.GetMethod("Invoke");
            var ps = m.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression body = Expression.Call(Expression.Constant(this),
                typeof(LuaFunction).GetMethod(nameof(Invoke), BindingFlags.NonPublic | BindingFlags.Instance),
                Expression.Constant(m.ReturnType),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            if (m.ReturnType != typeof(void)) body = Expression.Convert(body, m.ReturnType);
            return Expression.Lambda(t, body, ps).Compile();
        }
    }
}
