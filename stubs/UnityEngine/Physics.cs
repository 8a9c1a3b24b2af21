// Stand-in for Unity's physics (not on this machine): colliders by their world bounds, ray and
// sphere queries, rigidbodies moved by their velocity and pulled by gravity, a falling body stopped
// on the top of what it comes down onto, trigger/collision messages. No other solver.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return ComputeBounds(); } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        internal virtual Bounds ComputeBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        // World length of one local unit along each local axis (|lossy scale|).
        internal Vector3 AxisScale()
        {
            Vector3 o = transform.TransformPoint(Vector3.zero);
            return new Vector3((transform.TransformPoint(Vector3.right) - o).magnitude,
                (transform.TransformPoint(Vector3.up) - o).magnitude,
                (transform.TransformPoint(Vector3.forward) - o).magnitude);
        }

        internal static Bounds FromMinMax(Vector3 min, Vector3 max)
        {
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override Bounds ComputeBounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 local = center + new Vector3((i & 1) == 0 ? -size.x : size.x,
                    (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
                Vector3 p = transform.TransformPoint(local);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return FromMinMax(min, max);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal override Bounds ComputeBounds()
        {
            Vector3 s = AxisScale();
            float r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override Bounds ComputeBounds()
        {
            Vector3 s = AxisScale();
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            float across = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
            float r = radius * across;
            float half = Math.Max(height * 0.5f * along - r, 0f);
            Vector3 c = transform.TransformPoint(center);
            Vector3 d = transform.TransformDirection(axis) * half;
            Vector3 ext = new Vector3(Math.Abs(d.x) + r, Math.Abs(d.y) + r, Math.Abs(d.z) + r);
            return new Bounds(c, ext * 2f);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; } = Vector3.zero;
        public Vector3 angularVelocity { get; set; } = Vector3.zero;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }

        public Transform transform
        {
            get
            {
                if (m_Collider == null)
                {
                    return null;
                }
                Rigidbody rb = m_Collider.attachedRigidbody;
                return rb != null ? rb.transform : m_Collider.transform;
            }
        }
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point)
        {
            this.point = point;
        }

        public Vector3 point { get; }
    }

    public class Collision
    {
        internal Collision(Collider other, Rigidbody otherBody, GameObject otherObject, ContactPoint contact)
        {
            collider = other;
            rigidbody = otherBody;
            gameObject = otherObject;
            contacts = new ContactPoint[] { contact };
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : gameObject.transform; } }
    }

    public static class Physics
    {
        static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        const float Rad2Deg = 57.29578f;

        public static Vector3 gravity { get; set; } = DefaultGravity;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        // Nearest hit of the ray on the world bounds of the live colliders; a ray starting inside a
        // collider's bounds does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f)
            {
                return false;
            }
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            // Every live collider takes part, whatever its layer, while Unity's default raycast
            // mask skips colliders on the Ignore Raycast layer.
            foreach (Collider c in LiveColliders())
            {
                float t;
                Vector3 n;
                // Each collider is tested as its axis-aligned world bounds, so spheres, capsules
                // and rotated boxes are hit on that box and the normal always lies along a world
                // axis, whereas Unity tests the collider's real shape.
                if (RayBox(origin, dir, c.bounds, out t, out n) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo = new RaycastHit { m_Collider = c, point = origin + dir * t, normal = n, distance = t };
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                // The distance is taken to the collider's axis-aligned bounds, so a sphere or
                // capsule can count as overlapping near a corner of its box where Unity, which
                // tests the real shape, would not include it.
                if ((ClosestPoint(c.bounds, position) - position).sqrMagnitude <= radius * radius)
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        // ---- fixed step (called by the host's frame loop) ----

        sealed class Side
        {
            public Collider collider;
            public Rigidbody body;
            public GameObject obj, bodyObj;
            public Bounds box;

            public Side(Collider c)
            {
                collider = c;
                box = c.bounds;
                body = c.attachedRigidbody;
                obj = c.gameObject;
                bodyObj = body != null ? body.gameObject : null;
            }
        }

        sealed class Pair
        {
            public Side a, b;
            public bool trigger;
        }

        sealed class PairKeyComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair p, Pair q)
            {
                return p.trigger == q.trigger
                    && ((ReferenceEquals(p.a.collider, q.a.collider) && ReferenceEquals(p.b.collider, q.b.collider))
                    || (ReferenceEquals(p.a.collider, q.b.collider) && ReferenceEquals(p.b.collider, q.a.collider)));
            }

            public int GetHashCode(Pair p)
            {
                return RuntimeHelpers.GetHashCode(p.a.collider) ^ RuntimeHelpers.GetHashCode(p.b.collider);
            }
        }

        static List<Pair> s_Pairs = new List<Pair>();

        internal static void ResetState()
        {
            s_Pairs.Clear();
            gravity = DefaultGravity;
        }

        internal static void Step(float dt)
        {
            List<Collider> cols = LiveColliders();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic)
                {
                    continue;
                }
                if (rb.useGravity)
                {
                    rb.velocity = rb.velocity + gravity * dt;
                }
                Bounds from = new Bounds();
                bool falling = rb.useGravity && rb.velocity.y < 0f && BodyBounds(rb, cols, out from);
                rb.transform.position = rb.transform.position + rb.velocity * dt;
                if (rb.angularVelocity.sqrMagnitude > 0f)
                {
                    rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (dt * Rad2Deg)) * rb.transform.rotation;
                }
                if (falling)
                {
                    Land(rb, from, cols);
                }
            }

            Side[] sides = new Side[cols.Count];
            for (int i = 0; i < cols.Count; i++)
            {
                sides[i] = new Side(cols[i]);
            }

            List<Pair> now = new List<Pair>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Side a = sides[i], b = sides[j];
                    // A pair needs only one side with a rigidbody, so a kinematic body touching a
                    // static collider or another kinematic body gets OnCollision messages here,
                    // which Unity sends only when a non-kinematic rigidbody is involved (trigger
                    // messages aside).
                    if ((a.body == null && b.body == null) || ReferenceEquals(a.body, b.body) || !Touch(a.box, b.box))
                    {
                        continue;
                    }
                    now.Add(new Pair { a = a, b = b, trigger = a.collider.isTrigger || b.collider.isTrigger });
                }
            }

            PairKeyComparer cmp = new PairKeyComparer();
            HashSet<Pair> before = new HashSet<Pair>(s_Pairs, cmp);
            HashSet<Pair> after = new HashSet<Pair>(now, cmp);
            List<Pair> gone = s_Pairs.FindAll(p => !after.Contains(p));
            s_Pairs = now;

            foreach (Pair p in gone)
            {
                Notify(p, "Exit");
            }
            foreach (Pair p in now)
            {
                Notify(p, before.Contains(p) ? "Stay" : "Enter");
            }
        }

        // A falling body whose centre is over a solid collider, and whose bottom was at (or just
        // below) its top and has gone below it, stands on that top, its downward velocity gone.
        const float LandingTolerance = 0.1f;

        static void Land(Rigidbody rb, Bounds before, List<Collider> cols)
        {
            Bounds after;
            BodyBounds(rb, cols, out after);
            Vector3 centre = after.center;
            float top = float.NegativeInfinity;
            foreach (Collider c in cols)
            {
                Bounds box = c.bounds;
                if (!c.isTrigger && !ReferenceEquals(c.attachedRigidbody, rb) && centre.x >= box.min.x && centre.x <= box.max.x
                    && centre.z >= box.min.z && centre.z <= box.max.z && before.min.y >= box.max.y - LandingTolerance && after.min.y < box.max.y)
                {
                    top = Math.Max(top, box.max.y);
                }
            }
            if (!float.IsNegativeInfinity(top))
            {
                rb.transform.position = rb.transform.position + new Vector3(0f, top - after.min.y, 0f);
                rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
            }
        }

        // The world bounds of the body's own solid colliders.
        static bool BodyBounds(Rigidbody rb, List<Collider> cols, out Bounds bounds)
        {
            bool found = false;
            bounds = new Bounds();
            foreach (Collider c in cols)
            {
                if (!c.isTrigger && ReferenceEquals(c.attachedRigidbody, rb))
                {
                    Bounds b = c.bounds;
                    if (found)
                    {
                        Vector3 min = bounds.min, max = bounds.max;
                        b = Collider.FromMinMax(new Vector3(Math.Min(min.x, b.min.x), Math.Min(min.y, b.min.y), Math.Min(min.z, b.min.z)),
                            new Vector3(Math.Max(max.x, b.max.x), Math.Max(max.y, b.max.y), Math.Max(max.z, b.max.z)));
                    }
                    bounds = b;
                    found = true;
                }
            }
            return found;
        }

        static void Notify(Pair p, string phase)
        {
            if (p.trigger)
            {
                SendSide(p.a, "OnTrigger" + phase, p.b.collider);
                SendSide(p.b, "OnTrigger" + phase, p.a.collider);
            }
            else
            {
                SendSide(p.a, "OnCollision" + phase, MakeCollision(p.a, p.b));
                SendSide(p.b, "OnCollision" + phase, MakeCollision(p.b, p.a));
            }
        }

        static Collision MakeCollision(Side self, Side other)
        {
            Vector3 point = ClosestPoint(other.box, self.box.center);
            // The collision holds a single contact point, the point on the other box nearest this
            // box's centre, whereas Unity reports the contact points its solver finds.
            return new Collision(other.collider, other.body, other.obj, new ContactPoint(point));
        }

        static void SendSide(Side s, string message, object arg)
        {
            if (s.obj != null)
            {
                EngineHost.Send(s.obj, message, arg);
            }
            if (s.bodyObj != null && !ReferenceEquals(s.bodyObj, s.obj))
            {
                EngineHost.Send(s.bodyObj, message, arg);
            }
        }

        // ---- geometry helpers ----

        static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c != null && c.enabled)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        static bool Touch(Bounds p, Bounds q)
        {
            Vector3 a0 = p.min, a1 = p.max, b0 = q.min, b1 = q.max;
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }

        static Vector3 ClosestPoint(Bounds b, Vector3 p)
        {
            Vector3 min = b.min, max = b.max;
            return new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
        }

        // Slab test; hits only when the entry point is at or ahead of the origin.
        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float tHit, out Vector3 normal)
        {
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
            Vector3 min = b.min, max = b.max;
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int axis = -1;
            tHit = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    axis = i;
                }
                tExit = Math.Min(tExit, t2);
            }
            if (axis < 0 || tEnter > tExit || tEnter < 0f)
            {
                return false;
            }
            float s = dd[axis] > 0f ? -1f : 1f;
            normal = axis == 0 ? new Vector3(s, 0f, 0f) : axis == 1 ? new Vector3(0f, s, 0f) : new Vector3(0f, 0f, s);
            tHit = tEnter;
            return true;
        }
    }
}
