using Model;
using UnityEngine;

namespace View
{
    /// <summary>
    /// Marks a trigger zone, such as water, with the footstep surface it gives.
    /// </summary>
    public sealed class FootstepSurfaceZoneView : MonoBehaviour
    {
        [SerializeField] private FootstepSurfaceType _surfaceType;

        public FootstepSurfaceType SurfaceType => _surfaceType;
    }
}
