// Stand-in for the Unity engine (UnityEngine): plain physics with box/sphere contacts, raycasts and rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Vector3 Center => transform.position;
        internal virtual Vector3 Half => Vector3.zero;
        internal virtual float Radius => -1;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
        internal override Vector3 Center => transform.TransformPoint(center);
        /// <summary>
        /// The box is taken as axis-aligned in world space, ignoring the transform's rotation,
        /// whereas Unity's box collider turns with its object.
        /// </summary>
        internal override Vector3 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override Vector3 Center => transform.TransformPoint(center);
        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
        internal override Vector3 Half => Vector3.one * Radius;
    }

    public class Rigidbody : Component
    {
        public float mass = 1, drag;
        public Vector3 velocity;
        public bool isKinematic;

        public void AddForce(Vector3 force)
        {
            velocity += force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Collision(Collider other) { collider = other; }
    }

    /// <summary>
    /// Only collider and distance are filled in here; Unity's RaycastHit also carries point, normal
    /// and more.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static Collider[] Colliders() => UnityHost.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled).ToArray();

        /// <summary>
        /// Bodies move only by their velocity and drag: no gravity is added, unlike Unity where
        /// useGravity defaults to true, and overlapping colliders are never pushed apart, only
        /// notified.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (GameObject g in UnityHost.objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Rigidbody rb in g.comps.OfType<Rigidbody>())
                        if (!rb.isKinematic && rb.velocity != Vector3.zero)
                        {
                            rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                            rb.transform.position += rb.velocity * dt;
                        }

            Collider[] cs = Colliders();
            int n = cs.Length;
            var c = new Vector3[n];
            var h = new Vector3[n];
            var r = new float[n];
            var rb2 = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                c[i] = cs[i].Center;
                h[i] = cs[i].Half;
                r[i] = cs[i].Radius;
                rb2[i] = cs[i].attachedRigidbody;
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    if ((rb2[i] == null && rb2[j] == null) || (rb2[i] != null && rb2[i] == rb2[j]) || cs[i].go == cs[j].go) continue;
                    Vector3 d = c[i] - c[j];
                    if (Math.Abs(d.x) > h[i].x + h[j].x || Math.Abs(d.y) > h[i].y + h[j].y || Math.Abs(d.z) > h[i].z + h[j].z)
                        continue;
                    bool hit = r[i] >= 0 && r[j] >= 0 ? d.magnitude <= r[i] + r[j]
                        : r[i] >= 0 ? Near(c[i], r[i], c[j], h[j])
                        : r[j] < 0 || Near(c[j], r[j], c[i], h[i]);
                    if (hit) now.Add(cs[i].id < cs[j].id ? (cs[i], cs[j]) : (cs[j], cs[i]));
                }
            foreach (var k in now.ToArray())
                Contact(k.Item1, k.Item2, contacts.Contains(k) ? "Stay" : "Enter");
            foreach (var k in contacts)
                if (!now.Contains(k) && k.Item1 && k.Item2) Contact(k.Item1, k.Item2, "Exit");
            contacts = now;
        }

        static bool Near(Vector3 s, float r, Vector3 c, Vector3 h)
        {
            Vector3 q = new Vector3(Mathf.Clamp(s.x, c.x - h.x, c.x + h.x), Mathf.Clamp(s.y, c.y - h.y, c.y + h.y),
                Mathf.Clamp(s.z, c.z - h.z, c.z + h.z));
            return (q - s).sqrMagnitude <= r * r;
        }

        static void Contact(Collider a, Collider b, string stage)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Notify(a, b, trigger ? "OnTrigger" + stage : "OnCollision" + stage, trigger);
            Notify(b, a, trigger ? "OnTrigger" + stage : "OnCollision" + stage, trigger);
        }

        static void Notify(Collider self, Collider other, string msg, bool trigger)
        {
            object arg = trigger ? other : (object)new Collision(other);
            var gos = new List<GameObject> { self.go };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.go != self.go) gos.Add(rb.go);
            foreach (GameObject g in gos)
                foreach (MonoBehaviour mb in g.comps.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed && g.activeInHierarchy) UnityHost.Send(mb, msg, arg);
        }

        /// <summary>
        /// The default mask of -1 takes in every layer, whereas Unity's default,
        /// Physics.DefaultRaycastLayers, leaves out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            RaycastHit[] all = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = all.FirstOrDefault();
            return all.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Hits(origin, direction, maxDistance, layerMask).OrderBy(x => x.distance).ToArray();

        static IEnumerable<RaycastHit> Hits(Vector3 o, Vector3 dir, float max, int mask)
        {
            Vector3 d = dir.normalized;
            if (d == Vector3.zero) yield break;
            foreach (Collider col in Colliders())
            {
                if ((mask & (1 << col.go.layer)) == 0) continue;
                Vector3 c = col.Center;
                float t;
                if (col.Radius >= 0)
                {
                    Vector3 oc = o - c;
                    float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - col.Radius * col.Radius, disc = b * b - cc;
                    if (cc < 0 || disc < 0) continue;
                    t = -b - (float)Math.Sqrt(disc);
                }
                else
                {
                    Vector3 h = col.Half;
                    float lo = float.NegativeInfinity, hi = float.PositiveInfinity;
                    bool miss = false;
                    for (int a = 0; a < 3 && !miss; a++)
                    {
                        float min = c[a] - h[a], mx = c[a] + h[a];
                        if (Math.Abs(d[a]) < 1e-9f) { miss = o[a] < min || o[a] > mx; continue; }
                        float t1 = (min - o[a]) / d[a], t2 = (mx - o[a]) / d[a];
                        lo = Math.Max(lo, Math.Min(t1, t2));
                        hi = Math.Min(hi, Math.Max(t1, t2));
                    }
                    if (miss || lo > hi || lo < 0) continue;
                    t = lo;
                }
                if (t >= 0 && t <= max) yield return new RaycastHit { collider = col, distance = t };
            }
        }
    }
}
