/*
 * Base for detectors that pick the closest TView near the player. It runs a sphere overlap on the
 * mask with triggers included, finds each hit collider's nearest TView up its parents, and
 * compares them by squared distance from the player to the view's transform. Subclasses only
 * supply the player, radius and mask.
 */
using UnityEngine;

namespace View
{
    /// <summary>
    /// Finds the nearest active view whose collider lies within the radius around the player.
    /// </summary>
    public abstract class NearestViewDetector<TView> where TView : Component
    {
        private readonly Transform _player;
        private readonly float _radius;
        private readonly LayerMask _mask;
        /// <summary>
        /// OverlapSphereNonAlloc fills at most this buffer's 32 entries, so any hits beyond 32 are
        /// not seen.
        /// </summary>
        private readonly Collider[] _results = new Collider[32];

        protected NearestViewDetector(Transform player, float radius, LayerMask mask)
        {
            _player = player;
            _radius = radius;
            _mask = mask;
        }

        public bool TryGetNearest(out TView nearest)
        {
            nearest = null;
            Vector3 center = _player.position;
            float nearestSqrDistance = float.MaxValue;
            int count = Physics.OverlapSphereNonAlloc(center, _radius, _results, _mask, QueryTriggerInteraction.Collide);

            for (int i = 0; i < count; i++)
            {
                var view = _results[i].GetComponentInParent<TView>();

                if (view == null || !view.gameObject.activeInHierarchy)
                    continue;

                float sqrDistance = (view.transform.position - center).sqrMagnitude;

                // The strict comparison keeps the first-found view on ties. A view hit by several
                // colliders is simply compared again.
                if (sqrDistance < nearestSqrDistance)
                {
                    nearestSqrDistance = sqrDistance;
                    nearest = view;
                }
            }

            return nearest != null;
        }
    }
}
