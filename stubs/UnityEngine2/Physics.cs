// Stand-in for the Unity engine (UnityEngine): 3D box colliders (tk2d buttons use them) and Physics.Raycast.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;

        // World box: centre = position + center * lossyScale, size * |lossyScale| (rotation ignored).
        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, p = transform.position, c = LocalCenter, z = LocalSize;
            Vector3 centre = new Vector3(p.x + c.x * s.x, p.y + c.y * s.y, p.z + c.z * s.z);
            Vector3 h = new Vector3(z.x * Math.Abs(s.x), z.y * Math.Abs(s.y), z.z * Math.Abs(s.z)) * 0.5f;
            min = centre - h;
            max = centre + h;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public struct Ray
    {
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
        public Vector3 GetPoint(float distance) => origin + dir * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        /// <summary>
        /// This is always the transform of the collider that was hit; Unity gives the transform of
        /// the collider's attached Rigidbody when it has one.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Nearest enabled collider box on an active object on the mask (a ray starting inside a box hits it at 0).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (!c.enabled) continue;
                    c.GetBox(out Vector3 min, out Vector3 max);
                    // A box that contains the ray's origin is hit at distance 0 here, while
                    // Unity's 3D Raycast does not detect colliders that the ray starts inside.
                    if (!SlabCast(ray.origin, ray.direction, min, max, out float t, out Vector3 n)) continue;
                    if (t > maxDistance || t >= best) continue;
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(t), normal = n, distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance, layerMask);
        }

        // Where a ray first enters an axis-aligned box (the slab test); 2D casts use it with z = 0.
        internal static bool SlabCast(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 normal)
        {
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            normal = -d;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi) { t = 0f; return false; }
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter)
                {
                    enter = t1;
                    float sg = -Math.Sign(da);
                    normal = axis == 0 ? new Vector3(sg, 0, 0) : axis == 1 ? new Vector3(0, sg, 0) : new Vector3(0, 0, sg);
                }
                exit = Math.Min(exit, t2);
            }
            t = Math.Max(enter, 0f);
            if (enter <= 0f) normal = -d;
            return exit >= 0f && enter <= exit;
        }
    }
}
