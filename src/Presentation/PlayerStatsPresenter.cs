/*
 * Turns the game clock's minute events into elapsed minutes for the stats model. Time is measured
 * as an absolute minute count across days, so hour and day rollovers still give the right
 * difference.
 */
using Model;
using Zenject;

namespace Presentation
{
    public sealed class PlayerStatsPresenter : IInitializable, System.IDisposable
    {
        private const int MinutesPerDay = 1440;

        private readonly PlayerStatsModel _stats;
        private readonly IReadOnlyGameTime _gameTime;

        private int _previousAbsoluteMinute;

        public PlayerStatsPresenter(
            PlayerStatsModel stats,
            IReadOnlyGameTime gameTime)
        {
            _stats = stats;
            _gameTime = gameTime;
        }

        public void Initialize()
        {
            // The baseline is taken at Initialize, so the first event counts only the minutes
            // since then.
            _previousAbsoluteMinute = GetAbsoluteMinute();

            _gameTime.MinuteChanged += OnMinuteChanged;
        }

        public void Dispose()
        {
            _gameTime.MinuteChanged -= OnMinuteChanged;
        }

        private void OnMinuteChanged()
        {
            var currentAbsoluteMinute = GetAbsoluteMinute();
            var passedMinutes = currentAbsoluteMinute - _previousAbsoluteMinute;

            _previousAbsoluteMinute = currentAbsoluteMinute;

            // A zero or negative difference, for example from the clock moving back, is still
            // reported as one minute, so every event advances the stats. A normal rollover from
            // day 2 at 23:59 to day 3 at 00:00 goes from 4319 to 4320, which is one minute.
            if (passedMinutes <= 0)
            {
                passedMinutes = 1;
            }

            _stats.TickGameMinutes(passedMinutes);
        }

        private int GetAbsoluteMinute()
        {
            return _gameTime.CurrentDay * MinutesPerDay
                 + _gameTime.Hour * 60
                 + _gameTime.Minute;
        }
    }
}
