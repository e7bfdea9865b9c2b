// Stand-in for the Unity engine (UnityEngine): camera projection, and renderers, materials, textures and audio as state only.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class QualitySettings
    {
        public static float shadowDistance = 150;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>Perspective projection: x, y in 0..1 inside the view, z the distance along the camera's forward.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3(0.5f + 0.5f * l.x / (l.z * t * aspect), 0.5f + 0.5f * l.y / (l.z * t), l.z);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> all = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (!all.TryGetValue(name, out Shader s)) all[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        [NonSerialized] HashSet<Material> owned = new HashSet<Material>();
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;

        void Own()
        {
            if (shared.Length == 0) shared = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
            for (int i = 0; i < shared.Length; i++)
                if (!owned.Contains(shared[i]))
                {
                    shared[i] = shared[i] == null ? null : new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                    owned.Add(shared[i]);
                }
        }

        public Material material
        {
            get { Own(); return shared[0]; }
        }
        public Material[] materials
        {
            get { Own(); return (Material[])shared.Clone(); }
        }
        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set
            {
                if (shared.Length == 0) shared = new Material[1]; else shared = (Material[])shared.Clone();
                shared[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Empty body: no sound is played, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        string str;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => str ??= new System.IO.StreamReader(new System.IO.MemoryStream(data), true).ReadToEnd();
    }
}
