// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => id;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => (o == null || o is Object) && this == (Object)o;
        public override int GetHashCode() => id;

        public static void Destroy(Object obj, float t = 0)
        {
            if (!Dead(obj)) UnityHost.dying.Add((obj, Time.time + t));
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g != null) g.tr.root.go.kept = true;
        }

        public static Object Instantiate(Object original) => UnityHost.Clone(original, null, true);
        public static Object Instantiate(Object original, Transform parent) => UnityHost.Clone(original, parent, false);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => UnityHost.Find(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => UnityHost.Find(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, template, kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            template = UnityHost.building;
            tr = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            tr.go = this;
            comps.Add(tr);
            if (!template) UnityHost.objects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => tr;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (tr.p == null || tr.p.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            UnityHost.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (!template && activeInHierarchy && c is MonoBehaviour mb) UnityHost.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => Tree(false).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().ToArray();
        /// <summary>
        /// Inactive GameObjects are searched too, since nothing here checks activeInHierarchy;
        /// Unity's GetComponentInParent skips components on inactive objects unless includeInactive
        /// is passed.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.p)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal IEnumerable<Component> Tree(bool inactive)
        {
            if (!inactive && !activeInHierarchy) yield break;
            foreach (Component c in comps.ToArray()) yield return c;
            foreach (Transform k in tr.kids.ToArray())
                foreach (Component c in k.go.Tree(inactive)) yield return c;
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in UnityHost.objects.ToArray())
            {
                if (g.name != parts[0] || !g.activeInHierarchy || (parts.Length > 1 && g.tr.p != null)) continue;
                Transform t = parts.Length > 1 ? g.tr.Find(string.Join("/", parts.Skip(1))) : g.tr;
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    /// <summary>
    /// Behaviour here has no enabled property, unlike Unity's, so a script cannot be switched off
    /// on its own and only its GameObject's active state counts.
    /// </summary>
    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnabled;

        public void Invoke(string methodName, float time) => UnityHost.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            UnityHost.AddInvoke(this, methodName, time, repeatRate);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// Both bounds are dropped in this stub, whereas Unity keeps them in the attribute's min
        /// and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
