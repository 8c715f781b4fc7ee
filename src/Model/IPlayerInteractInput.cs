/*
 * Player input that also reports whether interact was pressed.
 */
namespace Model
{
    public interface IPlayerInteractInput : IPlayerInput
    {
        bool InteractPressed { get; }
    }
}
