// Stand-in for the Unity engine (UnityEngine): Resources.Load from the Resources folder beside the program, prefab placeholders included.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Files map by extension: .prefab (text: "Name: Comp, Comp" per line, 2-space indent = child) to GameObject
    /// templates, .mat to Material, .png/.jpg to Sprite, .wav/.mp3/.ogg to AudioClip, anything else to TextAsset.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
                if (Path.GetFileNameWithoutExtension(f) == name && Asset(f, systemTypeInstance) is Object o) return o;
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .OrderBy(Path.GetFileNameWithoutExtension, StringComparer.Ordinal).ThenBy(x => x, StringComparer.Ordinal)
                .Select(f => Asset(f, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        static Object Asset(string file, Type want)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Type kind = ext == ".meta" ? null : ext == ".prefab" ? typeof(GameObject) : ext == ".mat" ? typeof(Material)
                : ext == ".png" || ext == ".jpg" ? typeof(Sprite)
                : ext == ".wav" || ext == ".mp3" || ext == ".ogg" ? typeof(AudioClip) : typeof(TextAsset);
            if (kind == null || !want.IsAssignableFrom(kind)) return null;
            string key = file + "|" + kind.Name;
            if (cache.TryGetValue(key, out Object o)) return o;
            // A .mat file's contents are never read, so every material is a plain Standard one,
            // and sprites and clips carry no image or sound data, whereas Unity loads the saved
            // asset.
            o = kind == typeof(GameObject) ? Prefab(file)
                : kind == typeof(Material) ? new Material(Shader.Find("Standard"))
                : kind == typeof(Sprite) ? new Sprite()
                : kind == typeof(AudioClip) ? new AudioClip()
                : new TextAsset(File.ReadAllBytes(file));
            o.name = Path.GetFileNameWithoutExtension(file);
            return cache[key] = o;
        }

        static GameObject Prefab(string file)
        {
            bool before = UnityHost.building;
            UnityHost.building = true;
            try
            {
                var stack = new List<GameObject>();
                GameObject root = null;
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length == 0) continue;
                    int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                    string[] parts = line.Trim().Split(':');
                    Type[] comps = parts.Length < 2 ? new Type[0] : parts[1].Split(',')
                        .Select(s => s.Trim()).Where(s => s.Length > 0).Select(Component).Where(t => t != null).ToArray();
                    var g = new GameObject(parts[0].Trim(), comps);
                    depth = Math.Min(depth, stack.Count);
                    if (root == null) root = g;
                    else if (depth > 0) g.transform.SetParent(stack[depth - 1].transform, false);
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(g);
                }
                return root ?? new GameObject(Path.GetFileNameWithoutExtension(file));
            }
            finally
            {
                UnityHost.building = before;
            }
        }

        static Type Component(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch { return new Type[0]; }
            }).Where(x => x.Name == name && typeof(Component).IsAssignableFrom(x)).ToList();
            t = all.FirstOrDefault(x => x.Namespace != null && x.Namespace.StartsWith("UnityEngine")) ?? all.FirstOrDefault();
            if (t == null) Debug.LogWarning("Prefab component type not found: " + name);
            return types[name] = t;
        }
    }
}
