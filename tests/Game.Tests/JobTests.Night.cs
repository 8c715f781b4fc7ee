// Job tests of the game's cycles: dialogues, the Heart and its protection, the night's enemy wave, the melee
// attack, the reward and the ending, each through the running demo scene.
using System.Linq;
using Model;
using UnityEngine;
using View;
using Xunit;

namespace Game.Tests
{
    public sealed class NightJobTests : JobTest
    {
        private GamePauseService Pause => Demo.Resolve<GamePauseService>();

        private static EnemyView[] Enemies => Object.FindObjectsOfType<EnemyView>();

        /// <summary>Lets the wave reach the Heart, then walks round it to stand just north of the enemies.</summary>
        private void StandBehindTheWave() => Run("wait 6", "hold d 0.5", "hold w 2.25", "hold a 0.5");

        [Fact]
        public void Cycles_EachOpensWithItsDialogue_WhichHoldsTheGameUntilRead()
        {
            var screen = Screen();
            Assert.True(Pause.IsPaused);
            Assert.Contains("SpeakerName: Heart Spirit", screen);
            Assert.Contains("Line: Wake up, wanderer. The Heart needs you.", screen);
            Run("wait 0.3", "click ContinueButton");
            Assert.Contains("Line: Where am I?", Screen());

            Run("click ContinueButton", "click ContinueButton");
            Assert.False(Pause.IsPaused);
            Assert.DoesNotContain("DialogueWindow", Run("wait 0.5", "screen"));

            Assert.Contains("[sound] music NightBackgroundMusic", Run("wait 60"));
            Assert.True(Pause.IsPaused);
            Assert.Contains("Line: Night falls.", Screen());
            // The fight music is the last thing printed once the night's dialogue is read.
            Assert.EndsWith("[sound] music NightBackgroundFightMusic (volume 0.16, pitch 1.00)\n", ReadDialogue(2).Replace("\r", ""));
            Assert.False(Pause.IsPaused);
        }

        [Fact]
        public void EnemyWave_ComesOnlyAtNight_TwoEnemiesOfTheOtherFormWalkingToTheHeart()
        {
            ReadDialogue(3);
            // 59 seconds at 12 game minutes a second is just short of the 12 hours from 6:00 to
            // 18:00, so no wave yet.
            Run("wait 59");
            Assert.Empty(Enemies);

            Run("wait 1");
            ReadDialogue(2);
            Assert.Equal(2, Enemies.Length);
            Assert.All(Enemies, e => Assert.Equal(12f, e.Position.z));
            Assert.Equal(2, Count(Screen(), "EnemyEyesLight: enemy_eyes_light"));

            Run("wait 3");
            // From z 12 the enemies move 2 to 3 units toward the Heart in 3 seconds.
            Assert.All(Enemies, e => Assert.InRange(e.Position.z, 9f, 10f));
            Assert.Contains("[sound] sfx TakeHeartDamage", Run("wait 3"));
        }

        [Fact]
        public void HeartProtection_FenceAndArmorTakeTheFirstHits_ThenTheHeartBleedsUntilTheGameEnds()
        {
            Give("Light armor");
            Give("Light fence");
            ReadDialogue(3);
            // F uses the armor in slot 0, key 2 selects the fence in slot 1, and F places it.
            Run("press f", "press 2", "press f");
            var screen = Screen();
            Assert.Contains("ArmorLight: armor_light", screen);
            Assert.Contains("FenceLight: fence_light", screen);

            Run("wait 60");
            int hits = Count(ReadDialogue(2) + Run("wait 12"), "[sound] sfx TakeHeartDamage");
            screen = Screen();
            Assert.DoesNotContain("Armor", screen);
            Assert.DoesNotContain("Fence", screen);
            // The fill is (16 − hits) tenths, e.g. 10 hits leave 0.60, so six hits go to the fence
            // and armor before each later hit costs a tenth. This range keeps that a single digit.
            Assert.InRange(hits, 7, 15);
            Assert.Contains($"Fill: heart_health fill 0.{16 - hits}0\n", screen.Replace("\r", ""));

            Run("wait 10");
            Assert.Contains("HeartDestroyedEnding: The Heart is destroyed.", Screen());
            Assert.True(Pause.IsPaused);
        }

        [Fact]
        public void MeleeAttack_TheSelectedWeaponHitsEnemiesInReach_OnlyOfTheOtherForm_OnceACooldown()
        {
            Give("Dark daggers");
            Give("Light daggers");
            ToNightFight();
            StandBehindTheWave();

            var said = Run("press 2", "press rightButton");
            Assert.Contains("[sound] sfx CharacterAttack", said);
            // Slot 1 holds the Light daggers: the swing sounds but damages nobody.
            Assert.DoesNotContain("damage", said);

            // Waiting 0.8 seconds lets the cooldown pass, while the immediate press after it
            // prints nothing.
            said = Run("press 1", "wait 0.8", "press rightButton");
            // Each hit does 10 of 20 HP, so both enemies in reach drop to 10, and the next hit
            // ends them.
            Assert.Equal(2, Count(said, "took 10 damage. HP: 10/20"));
            Assert.Equal("", Run("press rightButton"));

            said = Run("wait 0.8", "press rightButton");
            Assert.Equal(2, Count(said, "HP: 0/20"));
            Assert.Empty(Enemies);
        }

        [Fact]
        public void RewardAndEnding_AClearedWaveGivesALoreCardForTheHeart_AndTheMorningEndsTheGame()
        {
            Give("Dark daggers");
            ToNightFight();
            StandBehindTheWave();
            // Two hits a cooldown apart clear the wave, which ends the fight.
            Assert.Contains("[sound] sfx EndFight", Run("press rightButton", "wait 0.8", "press rightButton", "wait 0.5"));
            Assert.True(Pause.IsPaused);
            Assert.Equal(3, Count(Screen(), "Back: card_back"));

            Assert.Contains("[sound] sfx ClickCard", Run("click Card1"));
            var title = Demo.Find("Card1").GetComponentsInChildren<TMPro.TMP_Text>(true)[0].text;
            Run("wait 0.3", "click RewardContinueButton", "wait 0.3");
            Assert.False(Pause.IsPaused);
            Assert.Matches(@"DecorPoint\d\s+Decor\w+\(Clone\): decor_", Screen());
            // The decor placed carries the last word of the chosen card's title.
            Assert.Contains(title.Split(' ').Last().ToLower(), Screen());

            Run("wait 50");
            var screen = Screen();
            Assert.Contains("UndecidedEnding: Twilight ending: neither light nor dark prevails.", screen);
            Assert.Contains("LightResourcesUsed: 0", screen);
            Assert.True(Pause.IsPaused);
        }
    }
}
