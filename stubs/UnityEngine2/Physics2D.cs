// Stand-in for the Unity engine (UnityEngine): 2D physics (bodies, box colliders, contacts, casts) and layers.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;

        Vector2 force, impulse;   // waiting for the next physics step

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) impulse += force;
            else this.force += force;
        }

        internal Vector2 TakeVelocityChange(float fixedDelta)
        {
            float m = mass > 0f ? mass : 1f;
            Vector2 dv = force * (fixedDelta / m) + impulse / m;
            force = Vector2.zero;
            impulse = Vector2.zero;
            return dv;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal virtual Vector2 LocalSize => Vector2.zero;

        // World box: centre = position + offset * lossyScale, size * |lossyScale| (rotation ignored).
        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 p = transform.position;
            Vector2 c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            Vector2 h = new Vector2(LocalSize.x * Math.Abs(s.x), LocalSize.y * Math.Abs(s.y)) * 0.5f;
            min = c - h;
            max = c + h;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Vector2 LocalSize => size;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }        // the other collider
        public Collider2D otherCollider { get; internal set; }   // the receiver's own collider
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        // The project's layer list: a name not known yet takes the next free user layer (8 to 31).
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (names[i] == layerName) return i;
            // Unity's NameToLayer returns -1 for a name that is not in the project's layer list;
            // this stub adds the name to a free user layer instead, and GetMask goes through the
            // same lookup.
            for (int i = 8; i < 32; i++)
            {
                if (names[i] != null) continue;
                names[i] = layerName;
                return i;
            }
            return -1;
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly bool[,] ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored[layer1, layer2];

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Vector2.zero, direction, distance, layerMask);
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // The angle is ignored, so the box is always swept axis-aligned; Unity rotates the
            // cast box by this angle.
            return Cast(origin, size, direction, distance, layerMask);
        }

        // Sweeps a box (a point when size is zero) against every live collider box on the mask; the nearest hit
        // wins, and a cast that starts inside a collider hits it at distance 0.
        static RaycastHit2D Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            Vector2 half = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) * 0.5f;
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in PhysicsWorld2D.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.GetBox(out Vector2 min, out Vector2 max);
                if (!Physics.SlabCast(origin, d, min - half, max + half, out float t, out Vector3 normal)) continue;
                if (t > distance || t >= bestT) continue;
                bestT = t;
                Vector2 p = origin + d * t;
                p = new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
                best = new RaycastHit2D { collider = c, point = p, normal = normal, distance = t };
            }
            return best;
        }

        internal static bool LayersCollide(int a, int b) => !ignored[a & 31, b & 31];
    }

    // The physics step, run by the engine loop before Update with the scaled frame delta.
    internal static class PhysicsWorld2D
    {
        const float TouchGap = 0.001f;   // boxes this close still touch
        const float FixedDelta = 0.02f;  // Unity's default fixed step: a Force-mode AddForce acts this long

        static HashSet<Pair> contacts = new HashSet<Pair>();
        static HashSet<Pair> triggers = new HashSet<Pair>();

        [ModuleInitializer]
        internal static void Init()
        {
            Engine.FixedStep += Step;
            Engine.Cleared += () => { contacts.Clear(); triggers.Clear(); };
        }

        internal static List<Collider2D> LiveColliders() => Gather(null);

        // Enabled colliders on active objects (not those of a body that is not simulated); bodies too if asked.
        static List<Collider2D> Gather(List<Rigidbody2D> bodies)
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (!c.enabled) continue;
                    Rigidbody2D rb = c.attachedRigidbody;
                    if (rb == null || rb.simulated) list.Add(c);
                }
                if (bodies == null) continue;
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && body.simulated) bodies.Add(body);
            }
            return list;
        }

        static bool Dynamic(Rigidbody2D rb) => rb != null && !rb.isKinematic;

        static void Step(float dt)
        {
            if (dt <= 0f) return;
            var bodies = new List<Rigidbody2D>();
            List<Collider2D> cols = Gather(bodies);
            var bodyOf = new Rigidbody2D[cols.Count];
            for (int i = 0; i < cols.Count; i++) bodyOf[i] = cols[i].attachedRigidbody;
            foreach (Rigidbody2D rb in bodies)
            {
                Vector2 dv = rb.TakeVelocityChange(FixedDelta);
                // A kinematic body stays where it is here. Unity still moves a kinematic
                // Rigidbody2D by its velocity. Its waiting force and impulse are still cleared by
                // the call above.
                if (rb.isKinematic) continue;
                // Gravity and the move cover the whole frame delta in one pass. Unity advances 2D
                // physics in fixed time steps that are separate from the frame rate.
                rb.velocity += Physics2D.gravity * (rb.gravityScale * dt) + dv;
                Move(rb, cols, bodyOf, dt);
            }

            var nowContacts = new HashSet<Pair>();
            var nowTriggers = new HashSet<Pair>();
            var messages = new List<(GameObject to, string name, object arg)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody2D ra = bodyOf[i], rb = bodyOf[j];
                    if (ra == null && rb == null) continue;
                    if (ReferenceEquals(ra, rb)) continue;
                    Collider2D a = cols[i], b = cols[j];
                    if (!Physics2D.LayersCollide(a.gameObject.layer, b.gameObject.layer)) continue;
                    Overlap(a, b, out float ox, out float oy);
                    if (ox < -TouchGap || oy < -TouchGap) continue;
                    var pair = new Pair(a, b);
                    if (a.isTrigger || b.isTrigger)
                    {
                        nowTriggers.Add(pair);
                        if (!triggers.Contains(pair)) AddTriggerMessages(messages, "OnTriggerEnter2D", a, b);
                    }
                    else if (Dynamic(ra) || Dynamic(rb))
                    {
                        nowContacts.Add(pair);
                        if (!contacts.Contains(pair)) AddCollisionMessages(messages, a, b);
                    }
                }
            }
            // Only trigger pairs get an exit message. Unity also sends OnCollisionExit2D when a
            // contact ends, and it sends OnCollisionStay2D and OnTriggerStay2D on every step; this
            // stub sends none of these.
            foreach (Pair p in triggers)
            {
                if (nowTriggers.Contains(p) || p.a == null || p.b == null) continue;
                AddTriggerMessages(messages, "OnTriggerExit2D", p.a, p.b);
            }
            contacts = nowContacts;
            triggers = nowTriggers;

            foreach (var m in messages)
                if (m.to != null) m.to.SendMessage(m.name, m.arg, SendMessageOptions.DontRequireReceiver);
        }

        // Moves a dynamic body by its velocity in small sub-steps, pushing it out of solid colliders of other bodies
        // along the axis it came in by (else the axis of least penetration) and stopping it along that axis.
        static void Move(Rigidbody2D rb, List<Collider2D> cols, Rigidbody2D[] bodyOf, float dt)
        {
            var own = new List<Collider2D>();
            var others = new List<Collider2D>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (cols[i].isTrigger) continue;
                if (ReferenceEquals(bodyOf[i], rb)) own.Add(cols[i]);
                else others.Add(cols[i]);
            }
            Vector2 move = rb.velocity * dt;
            if (own.Count == 0)
            {
                rb.transform.position += (Vector3)move;
                return;
            }
            float smallest = float.PositiveInfinity;
            foreach (Collider2D c in own)
            {
                c.GetBox(out Vector2 min, out Vector2 max);
                smallest = Math.Min(smallest, Math.Min(max.x - min.x, max.y - min.y));
            }
            float stepLen = Math.Max(smallest * 0.5f, 0.01f);
            int steps = Math.Clamp((int)Math.Ceiling(move.magnitude / stepLen), 1, 16);
            Vector2 part = move / steps;
            for (int s = 0; s < steps; s++)
            {
                rb.transform.position += (Vector3)part;
                foreach (Collider2D a in own)
                {
                    // Every other solid collider acts as an immovable wall for this body, whether
                    // it is dynamic or not. Unity would push both of two colliding dynamic bodies,
                    // according to their masses.
                    foreach (Collider2D o in others)
                    {
                        if (!Physics2D.LayersCollide(a.gameObject.layer, o.gameObject.layer)) continue;
                        a.GetBox(out Vector2 amin, out Vector2 amax);
                        o.GetBox(out Vector2 omin, out Vector2 omax);
                        float ox = Math.Min(amax.x, omax.x) - Math.Max(amin.x, omin.x);
                        float oy = Math.Min(amax.y, omax.y) - Math.Max(amin.y, omin.y);
                        if (ox <= 0f || oy <= 0f) continue;
                        // Which axis was still apart before this sub-step?
                        float pox = Math.Min(amax.x - part.x, omax.x) - Math.Max(amin.x - part.x, omin.x);
                        float poy = Math.Min(amax.y - part.y, omax.y) - Math.Max(amin.y - part.y, omin.y);
                        bool alongX = pox <= 0f && poy > 0f ? true : poy <= 0f && pox > 0f ? false : ox < oy;
                        if (alongX)
                        {
                            float sign = amin.x + amax.x < omin.x + omax.x ? -1f : 1f;
                            rb.transform.position += new Vector3(sign * ox, 0f, 0f);
                            if (rb.velocity.x * sign < 0f) rb.velocity = new Vector2(0f, rb.velocity.y);
                        }
                        else
                        {
                            float sign = amin.y + amax.y < omin.y + omax.y ? -1f : 1f;
                            rb.transform.position += new Vector3(0f, sign * oy, 0f);
                            if (rb.velocity.y * sign < 0f) rb.velocity = new Vector2(rb.velocity.x, 0f);
                        }
                    }
                }
            }
        }

        static void Overlap(Collider2D a, Collider2D b, out float ox, out float oy)
        {
            a.GetBox(out Vector2 amin, out Vector2 amax);
            b.GetBox(out Vector2 bmin, out Vector2 bmax);
            ox = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x);
            oy = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
        }

        // Unity sends a contact message to the collider's object and, when the body sits on another object, to it too.
        static IEnumerable<GameObject> Receivers(Collider2D c)
        {
            yield return c.gameObject;
            Rigidbody2D rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) yield return rb.gameObject;
        }

        static void AddTriggerMessages(List<(GameObject, string, object)> list, string name, Collider2D a, Collider2D b)
        {
            foreach (GameObject go in Receivers(a)) list.Add((go, name, b));
            foreach (GameObject go in Receivers(b)) list.Add((go, name, a));
        }

        static void AddCollisionMessages(List<(GameObject, string, object)> list, Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            var toA = new Collision2D { collider = b, otherCollider = a, rigidbody = rb, otherRigidbody = ra };
            var toB = new Collision2D { collider = a, otherCollider = b, rigidbody = ra, otherRigidbody = rb };
            foreach (GameObject go in Receivers(a)) list.Add((go, "OnCollisionEnter2D", toA));
            foreach (GameObject go in Receivers(b)) list.Add((go, "OnCollisionEnter2D", toB));
        }

        // An unordered pair of colliders, compared by reference.
        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D a, b;
            public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) =>
                (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }
}
