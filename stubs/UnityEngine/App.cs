// Stand-in for the Unity engine (UnityEngine): Application, Debug logging, PlayerPrefs, JsonUtility and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string c, string s, LogType t) => logMessageReceived?.Invoke(c, s, t);

        /// <summary>
        /// Stored but never read in this stub; Unity limits the frame rate with it.
        /// </summary>
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        static string Beside(string name) => Path.Combine(AppContext.BaseDirectory, name);
        public static string streamingAssetsPath => Beside("StreamingAssets");

        /// <summary>UNITY_PERSISTENT_DATA_PATH when set, else "persistent" beside the program; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                p = (string.IsNullOrEmpty(p) ? Beside("persistent") : p).TrimEnd('/', '\\');
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        static void Write(string msg, string stack, LogType type)
        {
            if (unityLogger.logEnabled)
                Console.WriteLine(type == LogType.Log ? msg : type + ": " + msg);
            // Listeners are raised even when logEnabled is false, and Log, LogWarning and LogError
            // pass an empty stack trace. Unity's logger drops disabled messages and passes a real
            // trace.
            Application.Raise(msg, stack, type);
        }

        static string Text(object m) => m?.ToString() ?? "Null";
        public static void Log(object message) => Write(Text(message), "", LogType.Log);
        public static void LogWarning(object message) => Write(Text(message), "", LogType.Warning);
        public static void LogError(object message) => Write(Text(message), "", LogType.Error);
        public static void LogException(Exception exception) =>
            Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
    }

    /// <summary>Key/value store kept as a JSON file (PlayerPrefs.json) in the current persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string[]> Read() => System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, string[]>();

        static void Set(string key, string kind, string value)
        {
            var d = Read();
            d[key] = new[] { kind, value };
            // Each setter reads and rewrites the whole file at once, so nothing waits for a save;
            // Unity writes PlayerPrefs to disk on Save or on quit.
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(d));
        }

        static string Get(string key, string kind) => Read().TryGetValue(key, out string[] v) && v[0] == kind ? v[1] : null;

        public static void SetString(string key, string value) => Set(key, "s", value ?? "");
        public static void SetInt(string key, int value) => Set(key, "i", value.ToString());
        public static string GetString(string key, string defaultValue = "") => Get(key, "s") ?? defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "i") is string s ? int.Parse(s) : defaultValue;
    }

    /// <summary>Public and [SerializeField] fields, nested classes, arrays and List&lt;T&gt;; properties are ignored.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : Write(obj, obj.GetType()).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return Read(JsonNode.Parse(json), type, null);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        static JsonNode Write(object v, Type t)
        {
            if (v == null) return t == typeof(string) ? JsonValue.Create("") : null;
            if (v is Object o) return new JsonObject { ["instanceID"] = o.GetInstanceID() };
            if (v is string || v.GetType().IsPrimitive || v is Enum || v is decimal)
                return JsonSerializer.SerializeToNode(v is Enum ? Convert.ToInt64(v) : v, v is Enum ? typeof(long) : v.GetType());
            if (v is IList list)
            {
                var a = new JsonArray();
                foreach (object x in list) a.Add(Write(x, Element(t)));
                return a;
            }
            var jo = new JsonObject();
            // Fields of any class type are written whether or not that class has [Serializable];
            // Unity's JsonUtility skips fields whose class lacks it.
            foreach (FieldInfo f in Fields(v.GetType())) jo[f.Name] = Write(f.GetValue(v), f.FieldType);
            return jo;
        }

        static object Read(JsonNode n, Type t, object existing)
        {
            if (n == null || typeof(Object).IsAssignableFrom(t)) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum) return Enum.ToObject(t, n.GetValue<long>());
            if (t == typeof(string) || t.IsPrimitive || t == typeof(decimal)) return n.Deserialize(t);
            if (typeof(IList).IsAssignableFrom(t))
            {
                var items = new List<object>();
                foreach (JsonNode x in n.AsArray()) items.Add(Read(x, Element(t), null));
                IList l = t.IsArray ? Array.CreateInstance(Element(t), items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                    if (t.IsArray) l[i] = items[i]; else l.Add(items[i]);
                return l;
            }
            object o = existing ?? Activator.CreateInstance(t, true);
            JsonObject jo = n.AsObject();
            foreach (FieldInfo f in Fields(t))
                if (jo.TryGetPropertyValue(f.Name, out JsonNode v))
                    f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
            return o;
        }
    }

    public class WWW
    {
        /// <summary>
        /// The URL is ignored and nothing is fetched, unlike Unity's WWW, which starts a download.
        /// </summary>
        public WWW(string url) { }
    }
}
