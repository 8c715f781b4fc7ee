/*
 * Checks how ResourceUsageModel picks an ending and how GameCyclePresenter shows it through
 * EndingView. Game wires a real clock, heart, pause service and cycle config to one presenter.
 * Ending builds the view's root, four panels and dark count text by hand, so the tests can read
 * which panel is active after ticks and heart damage.
 */
using Domain;
using Model;
using Presentation;
using TMPro;
using UnityEngine;
using View;
using Xunit;
using Zenject;
using static Game.Tests.TestData;

namespace Game.Tests
{
    public sealed class EndingRulesTests
    {
        private readonly ResourceUsageModel _usage = new();

        /// <summary>
        /// Light minus dark is set against the dominance: 5 - 2 = 3 meets 3 and gives
        /// LightDominance, so equal is enough; 4 - 2 = 2 falls short and gives Undecided.
        /// </summary>
        [Theory]
        [InlineData(5, 2, 3, GameEndingType.LightDominance)]
        [InlineData(2, 5, 3, GameEndingType.DarkDominance)]
        [InlineData(4, 2, 3, GameEndingType.Undecided)]
        public void EndingFollowsTheDifferenceOfLightAndDarkResourcesUsed(int light, int dark, int dominance, GameEndingType ending)
        {
            _usage.RegisterUsedResource(Item(ItemPhase.Light), light);
            _usage.RegisterUsedResource(Item(ItemPhase.Dark), dark);

            Assert.Equal(ending, _usage.CalculateEnding(dominance));
        }

        [Fact]
        public void AfterTheLastCycle_TheEndingComesFromResourceCounts_AndAHeartDyingLaterChangesNothing()
        {
            var (time, heart, ending, pause) = Game(cycles: 2);
            _usage.RegisterUsedResource(Item(ItemPhase.Dark), 4);

            // Each 12-second Tick is 12 game hours, one phase; with two cycles the first tick
            // leaves the ending hidden and the second finishes the last cycle.
            time.Tick(12f);
            Assert.False(ending.Root.activeSelf);
            time.Tick(12f);

            Assert.True(ending.Root.activeSelf);
            Assert.True(ending.Panel(GameEndingType.DarkDominance).activeSelf);
            Assert.False(ending.Panel(GameEndingType.Undecided).activeSelf);
            Assert.Equal("4", ending.DarkCount.text);
            Assert.True(pause.IsPaused);

            // Damage after the ending must not swap the shown panel for HeartDestroyed.
            heart.Damage(100);
            Assert.True(ending.Panel(GameEndingType.DarkDominance).activeSelf);
            Assert.False(ending.Panel(GameEndingType.HeartDestroyed).activeSelf);
        }

        [Fact]
        public void ADestroyedHeart_EndsTheGameAtOnce_AndNoLaterEndingReplacesIt()
        {
            var (time, heart, ending, pause) = Game(cycles: 1);

            // With one cycle, the tick that ends it after the heart fell must not bring in the
            // Undecided panel in place of HeartDestroyed.
            heart.Damage(100);
            time.Tick(12f);

            Assert.True(ending.Panel(GameEndingType.HeartDestroyed).activeSelf);
            Assert.False(ending.Panel(GameEndingType.Undecided).activeSelf);
            Assert.True(pause.IsPaused);
        }

        private (GameTimeModel, HeartModel, Ending, GamePauseService) Game(int cycles)
        {
            Host.Reset();
            // One real second is one game hour; phases last 12 hours.
            var time = new GameTimeModel(new GameTimeSettings(24f, 1, 8f, 12f, DayPhase.Day));
            var heart = new HeartModel(Asset<HeartConfig>());
            var pause = new GamePauseService();
            var sound = SilentSound();
            var ending = new Ending(sound);
            var definitions = new GameCycleDefinition[cycles];
            for (var i = 0; i < cycles; i++)
                definitions[i] = new GameCycleDefinition().With("_phase", i % 2 == 0 ? DayPhase.Day : DayPhase.Night);
            var config = Asset<GameCycleConfig>().With("_cycles", definitions);
            var waves = Waves(1, sound, pause, out _);
            // The cycles have no dialogue or reward, so no dialogue, reward or decoration view is needed.
            new GameCyclePresenter(config, time, waves, pause, Asset<PlayerConfig>(), _usage, heart,
                null, null, null, ending.View, sound).Initialize();
            return (time, heart, ending, pause);
        }

        private sealed class Ending
        {
            public readonly EndingView View;
            public GameObject Root;
            public TMP_Text DarkCount;
            private readonly GameObject[] _panels = new GameObject[4];

            public Ending(ISoundService sound)
            {
                View = Add<EndingView>("Ending", v =>
                {
                    Root = Child(v, "Root");
                    for (var i = 0; i < 4; i++) _panels[i] = Child(v, "Panel" + i);
                    DarkCount = Child(v, "Dark").AddComponent<TextMeshProUGUI>();
                    v.With("_root", Root).With("_darkDominancePanel", _panels[0]).With("_lightDominancePanel", _panels[1])
                        .With("_undecidedPanel", _panels[2]).With("_heartDestroyedPanel", _panels[3]).With("_darkCountText", DarkCount);
                });
                // A private container with only the sound service bound injects the view, which is
                // built outside any SceneContext.
                var container = new DiContainer();
                container.BindInstance(sound);
                container.Inject(View);
            }

            /// <summary>
            /// The panels were filled as dark dominance, light dominance, undecided, heart
            /// destroyed; casting the enum to an index finds the right panel only while
            /// GameEndingType keeps that order from 0 to 3.
            /// </summary>
            public GameObject Panel(GameEndingType type) => _panels[(int)type];
        }
    }
}
