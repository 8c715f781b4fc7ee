/*
 * Hunger levels from Normal to Starving; Normal is the default value.
 */
namespace Model
{
    public enum HungerStage
    {
        Normal,
        Hungry,
        Starving,
    }
}
