/*
 * Writable clock: advances by a time delta, resets, or jumps to a given day and second.
 */
namespace Model
{
    public interface IGameTime : IReadOnlyGameTime
    {
        void Tick(float deltaTime);
        void Reset();
        void SetTime(int currentDay, float secondsOfDay);
    }
}
