/*
 * Ending outcome: dominance by one side, undecided, or heart destroyed.
 */
namespace Model
{
    public enum GameEndingType
    {
        DarkDominance,
        LightDominance,
        Undecided,
        HeartDestroyed,
    }
}
