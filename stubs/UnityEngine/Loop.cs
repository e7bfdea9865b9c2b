// Stand-in for the Unity engine (UnityEngine): the frame loop, lifecycle messages, Time, and the host's UnityHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub, whereas Unity measures each frame's real
        /// time. Likewise time here is just frameCount divided by 60.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float fixedDeltaTime => 1f / 60;
        public static int frameCount { get; internal set; }
        public static float time => (float)(frameCount / 60.0);
    }

    /// <summary>The host's handle on the engine: Unity has no call that steps frames, so tests and the example use this.</summary>
    public static class UnityHost
    {
        internal class Inv { public MonoBehaviour mb; public string name; public float due, rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object o, float t)> dying = new List<(Object, float)>();
        internal static readonly List<Inv> invokes = new List<Inv>();
        internal static bool building;
        /// <summary>Scene builders by name: SceneManager.LoadScene(name) runs one at the end of the frame, then raises sceneLoaded.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>
        /// Seconds become whole frames at 60 per second, rounded to nearest: Run(0.5) steps 30
        /// frames and Run(0.005) steps none.
        /// </summary>
        public static void Run(float seconds) => Step((int)Math.Round(seconds * 60));

        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                foreach (MonoBehaviour mb in Live())
                    if (Ready(mb) && !mb.started)
                    {
                        if (!mb.awoken) Wake(mb);
                        mb.started = true;
                        Send(mb, "Start");
                    }
                MonoBehaviour[] live = Live();
                // FixedUpdate and the physics step run exactly once per frame here. Unity runs
                // them zero or more times per frame, depending on how much real time has passed.
                Pass(live, "FixedUpdate");
                Physics.Step();
                Pass(live, "Update");
                foreach (Inv i in invokes.ToArray())
                {
                    // Invokes fall due after Update and before LateUpdate. A repeating one moves
                    // its due time on by rate before it runs. One cancelled earlier in this same
                    // pass is skipped because it is no longer in the list.
                    if (i.due > Time.time + 1e-4f || !invokes.Contains(i)) continue;
                    if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                    if (!i.mb) { invokes.Remove(i); continue; }
                    MethodInfo m = Method(i.mb.GetType(), i.name, null);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
                    else Call(i.mb, m, null);
                }
                Pass(live, "LateUpdate");
                foreach (var d in dying.ToArray())
                    if (d.t <= Time.time + 1e-4f)
                    {
                        dying.Remove(d);
                        DestroyNow(d.o);
                    }
                SceneManagement.SceneManager.Load();
                Time.frameCount++;
            }
        }

        /// <summary>Destroys every scene object at once and sets time, invokes and settings back to the start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            objects.Clear();
            dying.Clear();
            invokes.Clear();
            SceneManagement.SceneManager.Reset();
            Physics.contacts.Clear();
            Resources.cache.Clear();
            Time.frameCount = 0;
            QualitySettings.shadowDistance = 150;
            Debug.unityLogger.logEnabled = true;
        }

        static MonoBehaviour[] Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray();

        static bool Ready(MonoBehaviour mb) => !mb.destroyed && mb.go.activeInHierarchy;

        static void Pass(MonoBehaviour[] live, string msg)
        {
            foreach (MonoBehaviour mb in live)
                if (mb.started && Ready(mb)) Send(mb, msg);
        }

        internal static MethodInfo Method(Type t, string name, Type arg)
        {
            if (methods.TryGetValue((t, name, arg), out MethodInfo m)) return m;
            for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && arg != null && ps[0].ParameterType.IsAssignableFrom(arg)))
                    {
                        // When both a parameterless and a one-parameter overload fit, the
                        // one-parameter overload wins whichever is found first; the result,
                        // including null, is cached per type, name and argument type.
                        if (m == null || ps.Length > 0) m = mi;
                    }
                }
            return methods[(t, name, arg)] = m;
        }

        static void Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Send(MonoBehaviour mb, string msg, object arg = null)
        {
            MethodInfo m = Method(mb.GetType(), msg, arg?.GetType());
            if (m != null) Call(mb, m, arg);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.onEnabled && Ready(mb))
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Send(mb, "OnDisable");
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down the hierarchy when g's activeInHierarchy changed.</summary>
        internal static void Changed(GameObject g, bool was)
        {
            bool on = g.activeInHierarchy;
            if (was != on && !g.template) Activate(g, on);
        }

        static void Activate(GameObject g, bool on)
        {
            if (g.destroyed) return;
            foreach (MonoBehaviour mb in g.comps.OfType<MonoBehaviour>().ToArray())
                if (on) Wake(mb); else Disable(mb);
            foreach (Transform k in g.tr.kids.ToArray())
                if (k.go.self) Activate(k.go, on);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate) =>
            invokes.Add(new Inv { mb = mb, name = name, due = Time.time + time, rate = rate });

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                foreach (Transform k in g.tr.kids.ToArray()) DestroyNow(k.go);
                foreach (Component c in g.comps.ToArray()) Kill(c);
                g.destroyed = true;
                objects.Remove(g);
                g.tr.p?.kids.Remove(g.tr);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c)
            {
                Kill(c);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb && !c.go.template)
            {
                Disable(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
                invokes.RemoveAll(i => i.mb == mb);
            }
            c.destroyed = true;
        }

        internal static IEnumerable<Object> Find(Type t)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (t.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.comps.ToArray())
                    if (t.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            bool before = building;
            building = true;
            GameObject root;
            try
            {
                root = Build(src, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            }
            finally
            {
                building = before;
            }
            root.name = src.name + "(Clone)";
            root.tr.lp = src.tr.position;
            root.tr.lr = src.tr.rotation;
            if (!building) Register(root);
            root.tr.SetParent(parent, worldStays);
            if (!building && root.activeInHierarchy) Activate(root, true);
            return map[original];
        }

        static void Register(GameObject g)
        {
            g.template = false;
            objects.Add(g);
            foreach (Transform k in g.tr.kids) Register(k.go);
        }

        static GameObject Build(GameObject src, Dictionary<Object, Object> map)
        {
            var g = src.tr is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.tag = src.tag;
            g.layer = src.layer;
            g.self = src.self;
            map[src] = g;
            map[src.tr] = g.tr;
            foreach (Component c in src.comps.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (Transform k in src.tr.kids)
            {
                GameObject kg = Build(k.go, map);
                kg.tr.p = g.tr;
                g.tr.kids.Add(kg.tr);
            }
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type k = from.GetType(); k != typeof(Component); k = k.BaseType)
            {
                bool engine = k.Namespace != null && k.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray ||
            (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ||
            (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t));

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(CopyValue(x, map));
                return n;
            }
            // Instances of [Serializable] classes are returned as they are, so the clone shares
            // them with the original. Unity's Instantiate gives the clone its own copy of such
            // serialized data.
            return v;
        }
    }
}
