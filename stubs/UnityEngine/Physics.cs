// Stand-in for UnityEngine's physics (colliders as axis-aligned boxes, Rigidbody, Physics queries, trigger
// messages), written from the calls in src/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Collider : Component
    {
        private bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new(transform.position, Vector3.zero);
        internal override bool EnabledSelf => _enabled;
        internal virtual bool HasShape => true;
        internal bool Takes(int mask, QueryTriggerInteraction q) =>
            _enabled && HasShape && !_destroyed && gameObject.InScene && gameObject.activeInHierarchy
            && (mask & (1 << gameObject.layer)) != 0 && !(isTrigger && q == QueryTriggerInteraction.Ignore);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                // Only the centre is rotated; the box keeps its unrotated size along the world
                // axes, while Unity's bounds enclose the rotated box.
                var s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    /// <summary>Holds no mesh here, so it takes part in no query.</summary>
    public class MeshCollider : Collider
    {
        internal override bool HasShape => false;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// These settings are only stored and no body is simulated, so nothing falls or moves by
        /// itself, unlike Unity, which moves non-kinematic bodies each physics step.
        /// </summary>
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position => transform.position;
        /// <summary>
        /// Moves the transform at once, where Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    /// <summary>
    /// Holds only the collider, where Unity's RaycastHit also carries point, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        private static readonly Dictionary<(int, int), (Collider a, Collider b)> _touching = new();

        private static IEnumerable<Collider> Colliders(int mask, QueryTriggerInteraction q) =>
            Host.Components.OfType<Collider>().Where(c => c.Takes(mask, q)).ToArray();

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction)
        {
            int n = 0;
            foreach (var c in Colliders(layerMask, queryTriggerInteraction))
            {
                if (n == results.Length) break;
                if ((c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) results[n++] = c;
            }
            return n;
        }

        /// <summary>Sweeps an axis-aligned box (orientation is not used); colliders it overlaps at the start are skipped.</summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo,
            Quaternion orientation, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            var dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var c in Colliders(layerMask, queryTriggerInteraction))
            {
                var b = c.bounds;
                var min = b.min - halfExtents;
                var max = b.max + halfExtents;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float p = Get(center, axis), d = Get(dir, axis), lo = Get(min, axis), hi = Get(max, axis);
                    if (Math.Abs(d) < 1e-8f)
                    {
                        miss = p < lo || p > hi;
                        continue;
                    }
                    float t1 = (lo - p) / d, t2 = (hi - p) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (miss || enter > exit || enter < 0f || enter > maxDistance || enter >= best) continue;
                best = enter;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider is not null;
        }

        private static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        // After each fixed step: pairs with a trigger that start or stop overlapping get OnTriggerEnter/Exit on both
        // objects. As in Unity, a collider that is disabled, deactivated or destroyed sends no exit.
        internal static void CheckTriggers()
        {
            var all = Colliders(-1, QueryTriggerInteraction.Collide).ToArray();
            var now = new Dictionary<(int, int), (Collider a, Collider b)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs report with no Rigidbody on either object, where Unity sends trigger
                    // messages only when one of the two has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                        now[(a._id, b._id)] = (a, b);
                }
            foreach (var (key, pair) in _touching.ToArray())
                if (!now.ContainsKey(key))
                {
                    _touching.Remove(key);
                    if (all.Contains(pair.a) && all.Contains(pair.b)) Notify("OnTriggerExit", pair.a, pair.b);
                }
            foreach (var (key, pair) in now)
                if (_touching.TryAdd(key, pair)) Notify("OnTriggerEnter", pair.a, pair.b);
        }

        private static void Notify(string message, Collider a, Collider b)
        {
            a.gameObject.SendMessage(message, b);
            b.gameObject.SendMessage(message, a);
        }

        internal static void Clear() => _touching.Clear();
    }
}
