/*
 * Checks GameTimeModel's clock, day count and phase changes. Each MinuteChanged, DayChanged and
 * PhaseChanged is recorded in order as text, so a test can compare the exact sequence a Tick
 * raises.
 */
using System.Collections.Generic;
using Model;
using Xunit;

namespace Game.Tests
{
    public sealed class GameTimeRulesTests
    {
        private readonly List<string> _events = new();

        private GameTimeModel Clock(float startHour, DayPhase startPhase = DayPhase.Day)
        {
            // One real second is one game second; phases last 12 hours.
            var time = new GameTimeModel(new GameTimeSettings(86400f, 1, startHour, 12f, startPhase));
            time.MinuteChanged += () => _events.Add("minute");
            time.DayChanged += day => _events.Add("day " + day);
            time.PhaseChanged += phase => _events.Add(phase.ToString());
            return time;
        }

        [Fact]
        public void Midnight_RollsIntoTheNextDay_AndALongFrameRaisesOneDayChange()
        {
            var time = Clock(23f);

            // 5400 seconds from 23:00 reach 00:30 on day 2; the day change comes before the
            // minute, and 90 passed minutes raise one minute event.
            time.Tick(3600f + 30 * 60f);
            Assert.Equal((2, 0, 30), (time.CurrentDay, time.Hour, time.Minute));
            Assert.Equal(new[] { "day 2", "minute" }, _events);

            _events.Clear();
            // Three whole days pass in one Tick: the clock stays at 00:30, so no minute event
            // follows, and one day change is raised, for day 5.
            time.Tick(3 * 86400f);
            Assert.Equal((5, 0, 30), (time.CurrentDay, time.Hour, time.Minute));
            Assert.Equal(4, time.CompletedDays);
            Assert.Equal(new[] { "day 5" }, _events);
        }

        [Theory]
        [InlineData(DayPhase.Day, DayPhase.Night)]
        [InlineData(DayPhase.Night, DayPhase.Day)]
        public void Phase_AlternatesFromTheStartPhase_ByElapsedTimeNotByTheClock(DayPhase start, DayPhase next)
        {
            var time = Clock(20f, start);

            // From 20:00, 43199 seconds is one short of 12 hours; the last second flips the phase
            // at 08:00, so phase length counts from the start, not from the hour.
            time.Tick(43199f);
            Assert.Equal(start, time.Phase);
            time.Tick(1f);
            Assert.Equal(next, time.Phase);
            time.Tick(43200f);

            Assert.Equal(start, time.Phase);
            Assert.Equal(new[] { next.ToString(), start.ToString() }, _events.FindAll(e => e is "Day" or "Night"));
        }

        [Fact]
        public void SetTime_WrapsNegativeSeconds_KeepsDayOneAtLeast_AndRestartsThePhase()
        {
            // -3 wraps to 21:00. The 12-hour tick moves the phase off Day, and SetTime(0, -60)
            // then clamps the day to 1, wraps to 23:59 and puts the phase back to Day.
            var time = Clock(-3f);
            Assert.Equal(21, time.Hour);
            time.Tick(43200f);

            time.SetTime(0, -60f);

            Assert.Equal((1, 23, 59), (time.CurrentDay, time.Hour, time.Minute));
            Assert.Equal(DayPhase.Day, time.Phase);
        }
    }
}
