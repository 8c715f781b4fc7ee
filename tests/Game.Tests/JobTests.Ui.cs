// Job tests of the menus: sound settings kept between runs, the pause menu, and the crafting tabs that rise above
// the page, each through the running demo scene with the player's clicks.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public sealed class UiJobTests : JobTest
    {
        [Fact]
        public void SoundSettings_SlidersSetTheVolumes_AndTheNextRunStartsWithThem()
        {
            ReadDialogue(3);
            Run("click PauseButton", "wait 0.3", "click SettingsButton", "wait 0.3");
            Assert.Contains("MusicSlider: value 0.40", Screen());

            Run("slider MusicSlider 0.8", "slider EffectsSlider 0.2");
            // The source volume is the slider times a base: 0.8 gives 0.32, and the effects slider
            // at 0.2 gives 0.04 below.
            Assert.Equal(0.32f, Demo.Get<AudioSource>("Music").volume, 3);
            // Quit keeps the prefs file, so the next Start reads the saved sliders.
            Demo.Quit();

            Assert.StartsWith("[sound] music DayBackgroundMusic (volume 0.32,", Start());
            ReadDialogue(3);
            Assert.StartsWith("[sound] sfx ItemPickUp (volume 0.04,", Run("hold d 0.5", "press e"));
            Run("click PauseButton", "wait 0.3", "click SettingsButton", "wait 0.3");
            var screen = Screen();
            Assert.Contains("MusicSlider: value 0.80", screen);
            Assert.Contains("EffectsSlider: value 0.20", screen);
        }

        [Fact]
        public void PauseMenu_StopsTheGame_ShowsTheControls_ResumesIt_AndExitsToTheMenu()
        {
            ReadDialogue(3);
            Run("click PauseButton", "wait 0.3");
            var minute = GameTime.Minute;
            Run("hold d 1");
            // While paused, neither game time nor the player moves.
            Assert.Equal((minute, Vector3.zero), (GameTime.Minute, PlayerAt));

            Run("click ControlsButton", "wait 0.3");
            Assert.Contains("ControlsLine0: Move: WASD or arrow keys", Screen());
            Run("click ControlsBackButton", "wait 0.3", "click ResumeButton");
            Run("hold d 0.5");
            // Half a second at 4 units a second is 2 units.
            Near(new Vector3(2f, 0f, 0f), PlayerAt);
            // Half a second at 12 game minutes a second is 6 minutes.
            Assert.Equal(minute + 6, GameTime.Minute);
            Assert.DoesNotContain("ResumeButton", Screen());

            Run("click PauseButton", "wait 0.3", "click ExitButton", "frames 1");
            Assert.Null(Demo.Find("Player"));
            // Exiting from the pause menu leaves the time scale back at 1.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void CraftingTabs_TheChosenTabRisesAboveThePage_TheOthersStayBelow()
        {
            ReadDialogue(3);
            Run("hold s 0.75", "press e", "wait 0.3");
            // A positive result means the tab comes after the page among its siblings and is drawn
            // above it.
            int Layer(string name) => Demo.Find(name).transform.GetSiblingIndex() - Demo.Find("Page").transform.GetSiblingIndex();
            Assert.True(Layer("WeaponTab") > 0);
            Assert.True(Layer("PowerTab") < 0);

            Run("click PowerTab");
            Assert.True(Layer("PowerTab") > 0);
            Assert.True(Layer("WeaponTab") < 0);
            Assert.Contains("RecipeTitle: Swift potion", Screen());

            Run("click ProtectionTab");
            Assert.True(Layer("ProtectionTab") > 0);
            Assert.True(Layer("PowerTab") < 0);
        }
    }
}
