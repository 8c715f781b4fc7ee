/*
 * Heart protection look: none, Light, Dark, or both combined.
 */
namespace Model
{
    public enum HeartProtectionVisualState
    {
        None,
        Light,
        Dark,
        Combined,
    }
}
