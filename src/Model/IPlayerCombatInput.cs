/*
 * Player input that also reports whether attack was pressed.
 */
namespace Model
{
    public interface IPlayerCombatInput : IPlayerInput
    {
        bool AttackPressed { get; }
    }
}
