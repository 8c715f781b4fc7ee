/*
 * Holds the current footstep surface and notifies Changed subscribers only when SetSurface is
 * given a surface different from the stored one.
 */
using System;

namespace Model
{
    public sealed class PlayerSurfaceModel
    {
        public event Action<FootstepSurfaceType> Changed;

        public FootstepSurfaceType CurrentSurface { get; private set; }

        public void SetSurface(FootstepSurfaceType surface)
        {
            if (CurrentSurface == surface)
            {
                return;
            }

            CurrentSurface = surface;
            Changed?.Invoke(CurrentSurface);
        }
    }
}
