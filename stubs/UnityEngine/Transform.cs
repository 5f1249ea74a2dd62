// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local and world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, scale = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        protected Transform() { }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentTr == null ? localPos : parentTr.TransformPoint(localPos);
            set => localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTr == null ? localRot : parentTr.rotation * localRot;
            set => localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales of this transform and its parents axis by axis, so a rotated
        /// parent makes no difference here; Unity's lossyScale also accounts for the rotations in
        /// the hierarchy.
        /// </summary>
        public Vector3 lossyScale => parentTr == null ? scale : Vector3.Scale(parentTr.lossyScale, scale);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(scale, p);
            return parentTr == null ? v : parentTr.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTr != null) p = parentTr.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, scale.x), Div(v.y, scale.y), Div(v.z, scale.z));
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRot = localRot * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);

        // ---- hierarchy ----
        public Transform parent { get => parentTr; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr) return;
            for (Transform t = p; t != null; t = t.parentTr)
                if (t == this) { Debug.LogError("Cannot make a transform a child of itself or of its own child."); return; }
            Vector3 pos = position, lossy = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = go.activeInHierarchy;
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    scale = new Vector3(Div(lossy.x, ps.x), Div(lossy.y, ps.y), Div(lossy.z, ps.z));
                }
                else scale = lossy;
            }
            bool nowActive = go.activeInHierarchy;
            if (go.isAsset || wasActive == nowActive) return;
            if (nowActive) { if (Engine.mode == Engine.Mode.Normal) Engine.Activate(go); }
            else Engine.Deactivate(go);
        }

        // Re-links the hierarchy without messages or position changes.
        internal void Attach(Transform p)
        {
            parentTr?.children.Remove(this);
            parentTr = p;
            if (p != null)
            {
                p.children.Add(this);
                GameObject.SetKeep(go, p.go.keep);
            }
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void DetachChildren()
        {
            foreach (Transform c in children.ToArray()) c.SetParent(null, true);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTr) if (t == p) return true;
            return false;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
