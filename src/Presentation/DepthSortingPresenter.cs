/*
 * Assigns sorting orders to depth-sortable objects from their screen height. All orders are
 * recomputed, but only when the camera has moved at least MovementThreshold since the last pass.
 */
using System.Collections.Generic;
using Domain;
using Model;
using UnityEngine;
using Zenject;

namespace Presentation
{
    public sealed class DepthSortingPresenter : ILateTickable
    {
        private const float MovementThreshold = 0.01f;

        private readonly List<IDepthSortable> _sortables;
        private readonly DepthSortingConfig _config;
        private readonly Camera _camera;

        private Vector3 _lastCameraPosition;

        public DepthSortingPresenter(
            List<IDepthSortable> sortables,
            DepthSortingConfig config,
            Camera camera)
        {
            _sortables = sortables;
            _config = config;
            _camera = camera;
            // A far-off start makes the first LateTick pass the movement check and sort
            // everything.
            _lastCameraPosition = Vector3.one * float.MaxValue;
        }

        public void LateTick()
        {
            if (_sortables == null || _sortables.Count == 0)
                return;

            var cameraPosition = _camera.transform.position;
            // Objects that move while the camera stays still keep their previous order.
            if (Vector3.Distance(cameraPosition, _lastCameraPosition) < MovementThreshold)
                return;

            _lastCameraPosition = cameraPosition;

            for (var i = 0; i < _sortables.Count; i++)
            {
                var sortable = _sortables[i];

                if (sortable == null)
                    continue;

                var screenPoint = _camera.WorldToScreenPoint(sortable.SortPosition);

                // ── Чем выше на экране (больше screenPoint.y)
                //    тем ДАЛЬШЕ по глубине и тем МЕНЬШЕ sortingOrder
                var order = _config.BaseOrder - Mathf.RoundToInt(screenPoint.y * _config.Precision);

                // e.g. BaseOrder 1000, Precision 1 and screen y 300 give order 700, while y 500
                // gives 500 and draws behind it.
                sortable.SetSortingOrder(order);
            }
        }
    }
}
