/*
 * Tracks an in-game calendar of day number and seconds within the day, advancing it from real
 * frame time and raising events when the time, minute, day or phase changes. Reset and SetTime
 * jump the clock and fire every event at once, while Tick fires each event only for what changed
 * during that step. Phase is read from the game seconds elapsed since the last Reset or SetTime,
 * not from the time of day.
 */
using System;

namespace Model
{
    public sealed class GameTimeModel : IGameTime, IReadOnlyGameTime
    {
        public event Action GameTimeChanged;
        public event Action MinuteChanged;
        public event Action<int> DayChanged;
        public event Action<DayPhase> PhaseChanged;

        public int CurrentDay { get; private set; }
        /// <summary>
        /// Clamped at zero so that a SetTime to a day before StartDay never reports negative
        /// completed days.
        /// </summary>
        public int CompletedDays => Math.Max(0, CurrentDay - _settings.StartDay);
        public float SecondsOfDay { get; private set; }
        public float NormalizedDay => SecondsOfDay / GameTimeSettings.SecondsPerDay;
        public int Hour => (int)(SecondsOfDay / GameTimeSettings.SecondsPerHour);
        public int Minute => WholeMinute % 60;
        public DayPhase Phase => _settings.GetPhase(ElapsedGameSeconds);

        public float ElapsedGameSeconds { get; private set; }

        private int WholeMinute => (int)(SecondsOfDay / GameTimeSettings.SecondsPerMinute);
        private readonly GameTimeSettings _settings;

        public GameTimeModel(GameTimeSettings settings)
        {
            _settings = settings;
            Reset();
        }

        public void Reset()
        {
            CurrentDay = _settings.StartDay;
            SecondsOfDay = NormalizeDaySeconds(_settings.StartHour * GameTimeSettings.SecondsPerHour);
            ElapsedGameSeconds = 0f;
            ForceNotify();
        }

        public void SetTime(int currentDay, float secondsOfDay)
        {
            // The day is clamped to at least 1 here, whereas Reset takes StartDay as it is.
            CurrentDay = Math.Max(1, currentDay);
            SecondsOfDay = NormalizeDaySeconds(secondsOfDay);
            ElapsedGameSeconds = 0f;
            ForceNotify();
        }

        public void Tick(float deltaTime)
        {
            if (deltaTime <= 0f)
            {
                return;
            }

            var previousDay = CurrentDay;
            var previousMinute = WholeMinute;
            var previousPhase = Phase;
            // Game time advances by SecondsPerDay for each RealSecondsPerGameDay of real time.
            var gameSecondsPerRealSecond = GameTimeSettings.SecondsPerDay / _settings.RealSecondsPerGameDay;
            var deltaSeconds = deltaTime * gameSecondsPerRealSecond;
            ElapsedGameSeconds += deltaSeconds;
            var nextSeconds = SecondsOfDay + deltaSeconds;
            // Counts whole days crossed in this step; for example, starting at 0.9 of a day and
            // adding 2.3 days gives 3.2, so the day rises by 3 and 0.2 of a day remains.
            var dayCount = (int)(nextSeconds / GameTimeSettings.SecondsPerDay);
            if (dayCount > 0)
            {
                CurrentDay += dayCount;
                nextSeconds %= GameTimeSettings.SecondsPerDay;
            }

            SecondsOfDay = NormalizeDaySeconds(nextSeconds);
            GameTimeChanged?.Invoke();

            if (CurrentDay != previousDay)
            {
                DayChanged?.Invoke(CurrentDay);
            }

            // This compares the minute within the day, so a step of exactly whole days fires no
            // MinuteChanged.
            if (WholeMinute != previousMinute)
            {
                MinuteChanged?.Invoke();
            }

            if (Phase != previousPhase)
            {
                PhaseChanged?.Invoke(Phase);
            }
        }

        private void ForceNotify()
        {
            GameTimeChanged?.Invoke();
            MinuteChanged?.Invoke();
            DayChanged?.Invoke(CurrentDay);
            PhaseChanged?.Invoke(Phase);
        }

        private static float NormalizeDaySeconds(float seconds)
        {
            // The C# remainder keeps the sign of the dividend, so an input of -10 becomes
            // SecondsPerDay - 10 after the wrap below.
            seconds %= GameTimeSettings.SecondsPerDay;
            if (seconds < 0f)
            {
                seconds += GameTimeSettings.SecondsPerDay;
            }

            return seconds;
        }
    }
}
