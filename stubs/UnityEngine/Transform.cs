// Stand-in for the Unity engine (UnityEngine): the transform hierarchy and its world/local math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        [NonSerialized] internal Transform p;
        [NonSerialized] internal List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => p == null ? lp : p.TransformPoint(lp);
            set => lp = p == null ? value : p.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => p == null ? lr : p.rotation * lr;
            set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent => p;
        public Transform root => p == null ? this : p.root;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (!parent) parent = null;
            if (ReferenceEquals(parent, p)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            p?.kids.Remove(this);
            p = parent;
            parent?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = parent == null ? ws : Div(ws, parent.lossyScale);
            }
            UnityHost.Changed(go, was);
        }

        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 TransformPoint(Vector3 v)
        {
            Vector3 l = lp + lr * Vector3.Scale(ls, v);
            return p == null ? l : p.TransformPoint(l);
        }
        public Vector3 InverseTransformPoint(Vector3 v) =>
            Div(Quaternion.Inverse(lr) * ((p == null ? v : p.InverseTransformPoint(v)) - lp), ls);

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.kids.Find(k => k.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetAsFirstSibling()
        {
            // With no parent this stub returns without doing anything, whereas Unity moves a root
            // object to the front of its scene's root objects.
            if (p == null) return;
            p.kids.Remove(this);
            p.kids.Insert(0, this);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// In this stub anchoredPosition3D is just localPosition, and sizeDelta changes nothing. In
        /// Unity, anchoredPosition3D is measured from the anchors, so it differs from localPosition
        /// unless the anchors sit at the parent's pivot.
        /// </summary>
        public Vector2 sizeDelta;
        public Vector3 anchoredPosition3D { get => lp; set => lp = value; }
    }
}
