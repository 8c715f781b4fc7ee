/*
 * Kind of game cycle; Calm is the default value, 0.
 */
namespace Model
{
    public enum GameCycleType
    {
        Calm,
        Combat,
        Story,
        StoryCombat,
    }
}
