/*
 * Read-only game clock with day, seconds, normalized day, hour, minute and phase, plus change
 * events; IGameTime adds the methods that change it.
 */
using System;

namespace Model
{
    public interface IReadOnlyGameTime
    {
        event Action GameTimeChanged;
        event Action MinuteChanged;
        event Action<int> DayChanged;
        event Action<DayPhase> PhaseChanged;

        int CurrentDay { get; }
        int CompletedDays { get; }
        float SecondsOfDay { get; }
        float NormalizedDay { get; }
        int Hour { get; }
        int Minute { get; }
        DayPhase Phase { get; }
    }
}
