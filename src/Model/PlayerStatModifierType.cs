/*
 * Player stats a modifier can change: move speed or attack speed.
 */
namespace Model
{
    public enum PlayerStatModifierType
    {
        MoveSpeed,
        AttackSpeed,
    }
}
