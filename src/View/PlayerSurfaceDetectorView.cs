/*
 * Tracks whether the player stands in water. Trigger enters from colliders whose parent zone is
 * Water are added to a set, and exits remove them. The surface is Water while the set is non-empty
 * and Ground otherwise. SurfaceChanged fires only when the value actually changes.
 */
using System;
using System.Collections.Generic;
using Domain;
using Model;
using UnityEngine;
namespace View
{
    public sealed class PlayerSurfaceDetectorView : MonoBehaviour, IPlayerSurfaceDetectorView
    {
        public event Action<FootstepSurfaceType> SurfaceChanged;
        public FootstepSurfaceType CurrentSurface { get; private set; }
        private readonly HashSet<Collider> _waterColliders = new();

        private void OnTriggerEnter(Collider other)
        {
            var zone = other.GetComponentInParent<FootstepSurfaceZoneView>();
            if (zone == null)
                return;
            if (zone.SurfaceType != FootstepSurfaceType.Water)
                return;
            // The set ignores repeat enters from the same collider. With overlapping water zones,
            // leaving one still keeps the surface as Water.
            _waterColliders.Add(other);
            RefreshSurface();
        }
        private void OnTriggerExit(Collider other)
        {
            // Exits from colliders never added, such as non-water zones, change nothing.
            if (!_waterColliders.Remove(other))
                return;
            RefreshSurface();
        }
        private void OnDisable()
        {
            // On disable the set is emptied and the surface forced back to Ground.
            _waterColliders.Clear();
            SetSurface(FootstepSurfaceType.Ground);
        }
        private void RefreshSurface()
        {
            var surface = _waterColliders.Count > 0
                ? FootstepSurfaceType.Water
                : FootstepSurfaceType.Ground;
            SetSurface(surface);
        }
        private void SetSurface(FootstepSurfaceType surface)
        {
            if (CurrentSurface == surface)
                return;
            CurrentSurface = surface;
            SurfaceChanged?.Invoke(CurrentSurface);
        }
    }
}
