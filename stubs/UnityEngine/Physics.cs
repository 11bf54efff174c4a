// Stand-in for Unity's physics: Box and Sphere colliders, a CharacterController that moves as a box,
// Rigidbody with gravity and no collision response, ray queries, layers, and each step's trigger and
// collision messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.TryGetComponent(out Rigidbody rb)) return rb;
                return null;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds(out Vector3 min, out Vector3 max);
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y),
                Mathf.Clamp(position.z, min.z, max.z));
        }

        internal virtual bool HasShape => true;
        /// <summary>
        /// Box and sphere colliders in this stub have no center offset: the shape always sits at
        /// the transform's position, whereas Unity's BoxCollider and SphereCollider have a center
        /// property.
        /// </summary>
        internal Vector3 WorldCenter => transform.position;
        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = WorldCenter; }
        internal virtual bool Contains(Vector3 p) => false;
        /// <summary>Distance along the ray to the surface, or -1 when the ray misses.</summary>
        internal virtual float Intersect(Vector3 origin, Vector3 dir) => -1;
        internal bool Live => enabled && HasShape && go.inScene && !go.destroyed && go.activeInHierarchy;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 Half
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        internal Vector3[] Axes
        {
            get
            {
                Quaternion r = transform.rotation;
                return new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            }
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = WorldCenter, h = Half;
            Vector3[] a = Axes;
            Vector3 e = new Vector3(
                Math.Abs(a[0].x) * h.x + Math.Abs(a[1].x) * h.y + Math.Abs(a[2].x) * h.z,
                Math.Abs(a[0].y) * h.x + Math.Abs(a[1].y) * h.y + Math.Abs(a[2].y) * h.z,
                Math.Abs(a[0].z) * h.x + Math.Abs(a[1].z) * h.y + Math.Abs(a[2].z) * h.z);
            min = c - e;
            max = c + e;
        }

        internal Vector3 ToLocal(Vector3 p)
        {
            Vector3 d = p - WorldCenter;
            Vector3[] a = Axes;
            return new Vector3(Vector3.Dot(d, a[0]), Vector3.Dot(d, a[1]), Vector3.Dot(d, a[2]));
        }

        internal override bool Contains(Vector3 p)
        {
            Vector3 l = ToLocal(p), h = Half;
            const float e = 1e-5f;
            return Math.Abs(l.x) < h.x - e && Math.Abs(l.y) < h.y - e && Math.Abs(l.z) < h.z - e;
        }

        internal override float Intersect(Vector3 origin, Vector3 dir)
        {
            Vector3 o = ToLocal(origin), h = Half;
            Vector3[] a = Axes;
            float[] oo = { o.x, o.y, o.z }, dd = { Vector3.Dot(dir, a[0]), Vector3.Dot(dir, a[1]), Vector3.Dot(dir, a[2]) };
            float[] hh = { h.x, h.y, h.z };
            float tMin = 0, tMax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (oo[i] < -hh[i] || oo[i] > hh[i]) return -1;
                    continue;
                }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return -1;
            }
            return tMin;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            float r = WorldRadius;
            min = WorldCenter - Vector3.one * r;
            max = WorldCenter + Vector3.one * r;
        }

        internal override bool Contains(Vector3 p) => (p - WorldCenter).magnitude < WorldRadius - 1e-5f;

        internal override float Intersect(Vector3 origin, Vector3 dir)
        {
            Vector3 m = origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(m, dir), c = m.sqrMagnitude - r * r;
            if (c > 0 && b > 0) return -1;
            float disc = b * b - c;
            if (disc < 0) return -1;
            return Math.Max(0, -b - MathF.Sqrt(disc));
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4,
    }

    /// <summary>
    /// Takes no part in queries or contacts; Move sweeps its box (Unity's default capsule of height 2
    /// and radius 0.5, about center) an axis at a time and stops at the faces of the non-trigger
    /// colliders that it meets.
    /// </summary>
    public sealed class CharacterController : Collider
    {
        /// <summary>
        /// This controller has no skinWidth, slopeLimit or stepOffset, so it never climbs steps or
        /// slides along slopes as Unity's controller does; it only stops at faces.
        /// </summary>
        public Vector3 center;

        internal override bool HasShape => false;

        /// <summary>Sends OnControllerColliderHit to this object's scripts once for each collider met, the floor included.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            const float e = 1e-4f;
            var flags = CollisionFlags.None;
            var met = new List<Collider>();
            Vector3 half = new Vector3(0.5f, 1f, 0.5f);
            foreach (Vector3 axis in new[] { Vector3.right, Vector3.forward, Vector3.up })
            {
                float d = Vector3.Dot(motion, axis);
                if (d == 0) continue;
                Vector3 p = transform.position + axis * d, lo = p + center - half, hi = p + center + half;
                float reach = Vector3.Dot(p, axis);
                foreach (Collider c in Engine.Colliders())
                {
                    if (c.isTrigger || c.gameObject == gameObject) continue;
                    c.Bounds(out Vector3 min, out Vector3 max);
                    if (lo.x >= max.x - e || hi.x <= min.x + e || lo.y >= max.y - e || hi.y <= min.y + e ||
                        lo.z >= max.z - e || hi.z <= min.z + e) continue;
                    float face = d > 0 ? Vector3.Dot(min - center - half, axis) : Vector3.Dot(max - center + half, axis);
                    reach = d > 0 ? Math.Min(reach, face) : Math.Max(reach, face);
                    if (!met.Contains(c)) met.Add(c);
                    flags |= axis != Vector3.up ? CollisionFlags.Sides : d < 0 ? CollisionFlags.Below : CollisionFlags.Above;
                }
                transform.position = p + axis * (reach - Vector3.Dot(p, axis));
            }
            foreach (Collider c in met)
                Messages.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { gameObject = c.gameObject });
            return flags;
        }
    }

    /// <summary>
    /// This stub only carries the hit object; Unity's ControllerColliderHit also gives the
    /// collider, point, normal and move direction.
    /// </summary>
    public class ControllerColliderHit
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// This stub only carries the other object; Unity's Collision also gives contacts, the collider
    /// and the relative velocity.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public sealed class Rigidbody : Component
    {
        private bool kinematic;
        public bool useGravity = true;
        /// <summary>
        /// The velocity is internal here, so scripts cannot read or set it as they can Unity's
        /// public velocity; there are no AddForce or mass members either.
        /// </summary>
        internal Vector3 velocity;

        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = Vector3.zero; }
        }
    }

    /// <summary>
    /// This stub has no normal or transform, unlike Unity's RaycastHit.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => ProjectSettings.Layers.TryGetValue(layerName, out int l) ? l : -1;

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static readonly Vector3 Gravity = new Vector3(0, -9.81f, 0);
        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(origin, direction, out _, maxDistance);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = Cast(origin, direction, maxDistance, DefaultRaycastLayers);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) =>
            Cast(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            RaycastHit[] hits = Cast(start, end - start, (end - start).magnitude, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            var hits = new List<RaycastHit>();
            if (dir == Vector3.zero) return hits.ToArray();
            foreach (Collider c in Engine.Colliders())
            {
                // Triggers are always skipped here, whereas Unity's queries hit triggers by
                // default (Physics.queriesHitTriggers starts true). Skipping colliders that
                // contain the origin matches Unity.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(origin)) continue;
                float t = c.Intersect(origin, dir);
                if (t >= 0 && t <= maxDistance + 1e-4f)
                    hits.Add(new RaycastHit { collider = c, distance = t, point = origin + dir * t });
            }
            // Hits are sorted nearest first, which RaycastAll callers may rely on here; Unity's
            // RaycastAll returns its hits in no guaranteed order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        internal static void Reset() => contacts = new Dictionary<(Collider, Collider), bool>();

        /// <summary>
        /// One physics step: gravity moves the free bodies, then the overlapping pairs get their
        /// Exit, Enter and Stay messages (a new pair gets Enter and Stay in the same step).
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.Bodies())
            {
                if (rb.isKinematic || !rb.useGravity) continue;
                rb.velocity += Gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }

            List<Collider> all = Engine.Colliders();
            var now = new Dictionary<(Collider, Collider), bool>();
            var bodies = all.Select(c => c.attachedRigidbody).ToList();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
                    if (Overlaps(a, b)) now[(a, b)] = trigger;
                }

            var previous = contacts;
            contacts = now;
            foreach (var pair in previous.Keys.Where(k => !now.ContainsKey(k)).ToList())
                if (pair.Item1.Live && pair.Item2.Live) Notify(pair, previous[pair], "Exit");
            foreach (var pair in now.Keys.Where(k => !previous.ContainsKey(k)).ToList())
                Notify(pair, now[pair], "Enter");
            foreach (var pair in now.Keys.ToList())
                if (pair.Item1.Live && pair.Item2.Live) Notify(pair, now[pair], "Stay");
        }

        static void Notify((Collider a, Collider b) pair, bool trigger, string phase)
        {
            Deliver(pair.a, pair.b, trigger, phase);
            Deliver(pair.b, pair.a, trigger, phase);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = trigger ? other : new Collision { gameObject = other.gameObject };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            GameObject owner = self.gameObject;
            Messages.Send(owner, message, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != owner) Messages.Send(rb.gameObject, message, arg);
        }

        internal static bool Overlaps(Collider a, Collider b)
        {
            const float e = 1e-4f;
            a.Bounds(out Vector3 amin, out Vector3 amax);
            b.Bounds(out Vector3 bmin, out Vector3 bmax);
            if (amin.x > bmax.x - e || bmin.x > amax.x - e || amin.y > bmax.y - e || bmin.y > amax.y - e ||
                amin.z > bmax.z - e || bmin.z > amax.z - e) return false;
            if (a is SphereCollider sa && b is SphereCollider sb)
                return (sa.WorldCenter - sb.WorldCenter).magnitude < sa.WorldRadius + sb.WorldRadius - e;
            if (a is SphereCollider s1 && b is BoxCollider b1) return BoxSphere(b1, s1, e);
            if (a is BoxCollider b2 && b is SphereCollider s2) return BoxSphere(b2, s2, e);
            return BoxBox((BoxCollider)a, (BoxCollider)b, e);
        }

        static bool BoxSphere(BoxCollider box, SphereCollider s, float e)
        {
            Vector3 l = box.ToLocal(s.WorldCenter), h = box.Half;
            Vector3 d = l - new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return d.magnitude < s.WorldRadius - e;
        }

        /// <summary>Separating-axis test of two oriented boxes; touching faces do not overlap.</summary>
        static bool BoxBox(BoxCollider a, BoxCollider b, float e)
        {
            Vector3[] aa = a.Axes, ba = b.Axes;
            Vector3 ah = a.Half, bh = b.Half, d = b.WorldCenter - a.WorldCenter;
            var axes = new List<Vector3>(aa.Concat(ba));
            foreach (Vector3 x in aa)
                foreach (Vector3 y in ba)
                {
                    Vector3 c = Vector3.Cross(x, y);
                    if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized);
                }
            foreach (Vector3 ax in axes)
            {
                float ra = ah.x * Math.Abs(Vector3.Dot(aa[0], ax)) + ah.y * Math.Abs(Vector3.Dot(aa[1], ax)) + ah.z * Math.Abs(Vector3.Dot(aa[2], ax));
                float rb = bh.x * Math.Abs(Vector3.Dot(ba[0], ax)) + bh.y * Math.Abs(Vector3.Dot(ba[1], ax)) + bh.z * Math.Abs(Vector3.Dot(ba[2], ax));
                if (Math.Abs(Vector3.Dot(d, ax)) > ra + rb - e) return false;
            }
            return true;
        }
    }
}
