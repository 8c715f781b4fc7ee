/*
 * Checks PlayerHungerModel's per-form values, stages and move speeds, and how HungerPresenter and
 * MiniTalkHungerPresenter act on it as game time passes. As the traced numbers show, Light starts
 * at the given value with a max of 100 and loses 1 per game minute, while Dark starts at 50 of 50
 * and loses 2. Each ActiveHungerChanged is logged.
 */
using System.Collections.Generic;
using Model;
using Presentation;
using UnityEngine;
using UnityEngine.UI;
using View;
using Xunit;
using static Game.Tests.TestData;

namespace Game.Tests
{
    public sealed class HungerRulesTests
    {
        private readonly List<(PlayerForm Form, float Value, HungerStage Stage)> _reports = new();

        private PlayerHungerModel Hunger(float lightStart, float darkStart = 50f, float darkMax = 50f)
        {
            var hunger = new PlayerHungerModel(Player(TestData.Hunger(lightStart), TestData.Hunger(darkStart, 2f, darkMax)));
            hunger.ActiveHungerChanged += (form, value, max, percent, stage) => _reports.Add((form, value, stage));
            return hunger;
        }

        /// <summary>
        /// Stage follows the percent of max: 70 is still Normal, 40 is still Hungry, and 39.9 drops
        /// to Starving, each with its own speed.
        /// </summary>
        [Theory]
        [InlineData(70f, HungerStage.Normal, 4f)]
        [InlineData(40f, HungerStage.Hungry, 3f)]
        [InlineData(39.9f, HungerStage.Starving, 2f)]
        public void StageAndSpeed_FollowThePercentThresholds(float value, HungerStage stage, float speed)
        {
            var hunger = Hunger(value);

            hunger.NotifyActiveChanged();

            Assert.Equal(stage, _reports[0].Stage);
            Assert.Equal(speed, hunger.CurrentMoveSpeed);
        }

        [Fact]
        public void EachFormKeepsItsOwnValue_AndOnlyTheActiveOneDrains()
        {
            var hunger = Hunger(80f);

            hunger.DecreaseActiveByGameMinutes(10);
            hunger.SetActiveForm(PlayerForm.Dark);
            hunger.DecreaseActiveByGameMinutes(5);
            hunger.SetActiveForm(PlayerForm.Light);

            // Dark's 50 - 2 × 5 = 40 stays Normal because it is 80% of its max of 50; switching
            // back reports Light's kept 70 without a drain.
            Assert.Equal((PlayerForm.Light, 70f, HungerStage.Normal), _reports[0]);
            Assert.Equal((PlayerForm.Dark, 50f, HungerStage.Normal), _reports[1]);
            Assert.Equal((PlayerForm.Dark, 40f, HungerStage.Normal), _reports[2]);
            Assert.Equal((PlayerForm.Light, 70f, HungerStage.Normal), _reports[3]);
            Assert.Equal(4, _reports.Count);
        }

        [Fact]
        public void DrainStopsAtZeroSilently_AndRestoreStopsAtMax()
        {
            var hunger = Hunger(3f);

            // 3 - 5 stops at 0 and is reported; the second drain at 0 reports nothing; restoring
            // 150 caps at 100.
            hunger.DecreaseActiveByGameMinutes(5);
            hunger.DecreaseActiveByGameMinutes(5);
            hunger.RestoreActive(150f);

            Assert.Equal(new[] { 0f, 100f }, _reports.ConvertAll(r => r.Value));
        }

        [Fact]
        public void Presenter_DrainsSkippedMinutes_AndWarnsEachTimeTheStageWorsens()
        {
            Host.Reset();
            var time = new GameTimeModel(new GameTimeSettings(1440f, 1, 8f, 12f, DayPhase.Day));
            var hunger = Hunger(75f);
            var view = Add<HungerView>("Hunger", v => v.With("_lightBar", Bar(v)).With("_darkBar", Bar(v)));
            // The talk installer runs before the player installer, so the warnings see the first report.
            new MiniTalkHungerPresenter(hunger, MiniTalk(out var talk)).Initialize();
            new HungerPresenter(hunger, new PlayerFormModel(), time, view, SilentSound()).Initialize();

            time.Tick(6f);   // One real second is one game minute: 6 minutes in one frame.
            // 75 - 6 = 69 crosses from Normal to Hungry, which brings the warning.
            Assert.Equal(69f, _reports[^1].Value);
            Assert.Equal("HungerHungry", talk.text);

            talk.text = "";
            // 69 + 10 = 79; nine minutes reach 70, still Normal and silent, and the tenth drops to
            // 69 and warns again.
            hunger.RestoreActive(10f);
            time.Tick(9f);
            Assert.Equal("", talk.text);
            time.Tick(1f);
            Assert.Equal(69f, _reports[^1].Value);
            Assert.Equal("HungerHungry", talk.text);
        }

        /// <summary>
        /// Each call builds a new bar with its own fill image.
        /// </summary>
        private static ValueBarView Bar(Component parent) =>
            Child(parent, "Bar").AddComponent<ValueBarView>().With("_fillImage", Child(parent, "Fill").AddComponent<Image>());
    }
}
