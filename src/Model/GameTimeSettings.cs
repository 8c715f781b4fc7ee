/*
 * Immutable settings for the game clock: real seconds per game day, the starting day, hour and
 * phase, and the length of each phase. The constructor rejects a non-positive day length or phase
 * duration, raises the start day to at least 1 and wraps the start hour into 0 to 24. GetPhase
 * turns elapsed seconds into alternating day and night phases.
 */
using System;

namespace Model
{
    public sealed class GameTimeSettings
    {
        public const float SecondsPerMinute = 60f;
        public const float SecondsPerHour = 3600f;
        public const float SecondsPerDay = 86400f;

        public float RealSecondsPerGameDay { get; }
        public int StartDay { get; }
        public float StartHour { get; }
        public float PhaseDurationHours { get; }
        public DayPhase StartPhase { get; }

        public GameTimeSettings(
            float realSecondsPerGameDay, int startDay, float startHour, float phaseDurationHours, 
            DayPhase startPhase)
        {
            if (realSecondsPerGameDay <= 0f)
                throw new ArgumentException("RealSecondsPerGameDay must be greater than zero.");

            if (phaseDurationHours <= 0f)
                throw new ArgumentException("PhaseDurationHours must be greater than zero.");

            RealSecondsPerGameDay = realSecondsPerGameDay;
            StartDay = Math.Max(1, startDay);
            StartHour = NormalizeHour(startHour);
            PhaseDurationHours = phaseDurationHours;
            StartPhase = startPhase;
        }

        /// <summary>
        /// Counts whole phases elapsed and alternates from the start phase. With 12-hour phases
        /// (43200 s), 50000 s is one elapsed phase, so a Day start yields Night. Negative input
        /// truncates toward zero, so -1000 counts as zero phases.
        /// </summary>
        public DayPhase GetPhase(float secondsFromStart)
        {
            float phaseSeconds = PhaseDurationHours * SecondsPerHour;
            int elapsedPhases = (int)(secondsFromStart / phaseSeconds);
            bool isStartPhase = elapsedPhases % 2 == 0;
            if (StartPhase == DayPhase.Day)
            {
                return isStartPhase ? DayPhase.Day : DayPhase.Night;
            }

            return isStartPhase ? DayPhase.Night : DayPhase.Day;
        }

        private static float NormalizeHour(float hour)
        {
            // C# % keeps the dividend's sign, so -3 stays -3 here and the next step turns it into
            // 21, while 27 becomes 3.
            hour %= 24f;

            if (hour < 0f)
                hour += 24f;

            return hour;
        }
    }
}
