/*
 * Player input that adds a quick slot index and an eat press.
 */
namespace Model
{
    public interface IPlayerInventoryInput : IPlayerInput
    {
        int QuickSlotPressedIndex { get; }
        bool EatPressed { get; }
    }
}
