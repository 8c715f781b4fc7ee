/*
 * Surface under a footstep, Ground or Water; Ground is the default.
 */
namespace Model
{
    public enum FootstepSurfaceType
    {
        Ground,
        Water,
    }
}
