/*
 * Exposes the footstep surface under the player, and a SurfaceChanged event that carries the new
 * surface.
 */
using System;
using Model;

namespace Domain
{
    public interface IPlayerSurfaceDetectorView
    {
        event Action<FootstepSurfaceType> SurfaceChanged;

        FootstepSurfaceType CurrentSurface { get; }
    }
}
