// Stand-in for the Unity engine: colliders (sphere, box), Rigidbody, raycasts, overlaps and trigger contacts. Not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual float Gap(Vector3 p) => Vector3.Distance(p, bounds.center);

        internal virtual float Cast(Ray r)
        {
            Bounds b = bounds; Vector3 lo = b.min, hi = b.max;
            float t0 = 0, t1 = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i];
                if (Mathf.Abs(d) < 1e-8f) { if (o < lo[i] || o > hi[i]) return -1; continue; }
                float a = (lo[i] - o) / d, c = (hi[i] - o) / d;
                if (a > c) (a, c) = (c, a);
                t0 = Mathf.Max(t0, a); t1 = Mathf.Min(t1, c);
                if (t0 > t1) return -1;
            }
            // A ray that starts inside a box gets a hit at distance 0, and the sphere cast does
            // the same; Unity's raycasts do not detect colliders that contain the ray's origin.
            return t0;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 Centre => transform.position + center;
        public override Bounds bounds => new Bounds(Centre, Vector3.one * (radius * 2));
        internal override float Gap(Vector3 p) => Mathf.Max(0, Vector3.Distance(p, Centre) - radius);
        internal override float Cast(Ray r)
        {
            Vector3 m = r.origin - Centre;
            float b = Vector3.Dot(m, r.direction), c = m.sqrMagnitude - radius * radius, disc = b * b - c;
            if ((c > 0 && b > 0) || disc < 0) return -1;
            return Mathf.Max(0, -b - Mathf.Sqrt(disc));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box is axis-aligned and ignores the transform's rotation and scale, unlike a Unity
        /// BoxCollider, which turns and scales with its object.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, size);
        internal override float Gap(Vector3 p) => Vector3.Distance(p, bounds.ClosestPoint(p));
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static Collider[] All() => EngineLoop.FindAll<Collider>().Where(c => c.enabled).ToArray();
        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, AllLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool any = false;
            foreach (var c in All())
            {
                // Triggers are always skipped here; Unity's Raycast hits triggers by default,
                // because Physics.queriesHitTriggers starts out true.
                if (c.isTrigger || !InMask(c, layerMask)) continue;
                float d = c.Cast(ray);
                if (d < 0 || d > maxDistance || (any && d >= hitInfo.distance)) continue;
                any = true;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return any;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            All().Where(c => InMask(c, layerMask) && c.Gap(position) <= radius).ToArray();

        static bool Touch(Collider a, Collider b) =>
            a is SphereCollider s ? b.Gap(s.Centre) <= s.radius : b is SphereCollider t ? a.Gap(t.Centre) <= t.radius : a.bounds.Intersects(b.bounds);

        internal static void StepTriggers()
        {
            var cs = All();
            var rb = cs.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if (!(a.isTrigger || b.isTrigger) || (rb[i] is null && rb[j] is null) || ReferenceEquals(a.gameObject, b.gameObject)
                        || (!(rb[i] is null) && ReferenceEquals(rb[i], rb[j])) || !Touch(a, b)) continue;
                    now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var p in now) Tell(p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in contacts) if (!now.Contains(p)) Tell(p, "OnTriggerExit");
            contacts = now;
        }

        static void Tell((Collider a, Collider b) p, string msg) { Tell(p.a, p.b, msg); Tell(p.b, p.a, msg); }
        static void Tell(Collider self, Collider other, string msg)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            foreach (var m in self.gameObject.GetComponents<MonoBehaviour>()) if (!m.destroyed) EngineLoop.Send(m, msg, other);
        }
    }
}
