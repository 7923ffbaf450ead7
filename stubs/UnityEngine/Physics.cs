// Stand-in for Unity's physics: colliders are axis-aligned world boxes; Raycast and OverlapSphere
// look at enabled, non-trigger colliders of active objects by layer mask; each step moves
// non-kinematic bodies by their velocity (no gravity, no collision response) and sends
// OnTriggerEnter to both objects when a trigger starts to overlap another collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        public bool isTrigger;

        internal abstract Vector3 HalfSize { get; }

        internal abstract Vector3 Center { get; }

        internal (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                var scale = transform.lossyScale;
                // The box keeps the world axes whatever the rotation: only the center is turned,
                // and the half size is scaled but never rotated. Unity's colliders turn with their
                // object.
                var half = Vector3.Scale(HalfSize, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
                var center = transform.TransformPoint(Center);
                return (center - half, center + half);
            }
        }

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 HalfSize => size / 2;
        internal override Vector3 Center => center;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>
        /// A sphere is treated as the cube around it, scaled per axis, so its corners still count
        /// for rays and overlaps, unlike Unity's round sphere.
        /// </summary>
        internal override Vector3 HalfSize => Vector3.one * radius;
        internal override Vector3 Center => center;
    }

    /// <summary>
    /// Upright capsule.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        internal override Vector3 HalfSize => new Vector3(radius, Math.Max(height / 2, radius), radius);
        internal override Vector3 Center => center;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask {value = value};
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// The nearest hit. A collider that holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
            int layerMask)
        {
            hitInfo = default;
            var dir = direction.normalized;
            var best = maxDistance;
            // Trigger colliders are skipped here, while Unity's default settings let rays and
            // OverlapSphere hit triggers too.
            foreach (var collider in Colliders(layerMask))
            {
                var (min, max) = collider.Bounds;
                float near = 0, far = float.MaxValue;
                var normal = Vector3.zero;
                var inside = true;
                for (var axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = Get(origin, axis), d = Get(dir, axis), lo = Get(min, axis), hi = Get(max, axis);
                    if (o < lo || o > hi) inside = false;
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi) far = -1;
                        continue;
                    }

                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near)
                    {
                        near = t1;
                        normal = Set(Vector3.zero, axis, d > 0 ? -1 : 1);
                    }

                    far = Math.Min(far, t2);
                }

                if (inside || near > far || near > best) continue;
                best = near;
                hitInfo = new RaycastHit {point = origin + dir * near, normal = normal, distance = near, collider = collider};
            }

            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c =>
            {
                var (min, max) = c.Bounds;
                var nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y),
                    Mathf.Clamp(position.z, min.z, max.z));
                return (nearest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.ActiveComponents().OfType<Rigidbody>().Where(b => !b.isKinematic).ToList())
            {
                // angularVelocity is never applied, unlike Unity, which turns the body by it.
                body.transform.position += body.velocity * deltaTime;
            }

            var colliders = Engine.ActiveComponents().OfType<Collider>().Where(c => c.Live).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only when one of the pair has a Rigidbody; this
                    // stub sends them for any trigger overlap, with or without one.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    touching.Add((a, b));
                    if (_touching.Contains((a, b))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            }

            _touching = touching;
        }

        internal static void Reset()
        {
            _touching.Clear();
        }

        private static void Enter(Collider self, Collider other)
        {
            if (!self.Live || !other.Live) return;
            foreach (var component in self.gameObject.components.ToList()) Engine.Send(component, "OnTriggerEnter", other);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            var (aMin, aMax) = a.Bounds;
            var (bMin, bMax) = b.Bounds;
            return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y &&
                   aMin.z <= bMax.z && bMin.z <= aMax.z;
        }

        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Engine.ActiveComponents().OfType<Collider>()
                .Where(c => c.Live && !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        private static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        private static Vector3 Set(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value;
            else if (axis == 1) v.y = value;
            else v.z = value;
            return v;
        }
    }
}
