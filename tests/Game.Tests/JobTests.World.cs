// Job tests of the world: time and phase, the player's form, walking, the camera, depth sorting, footsteps, the
// cursor and the editable collider points, each through the running demo scene.
using Common.Scripts;
using Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public sealed class WorldJobTests : JobTest
    {
        [Fact]
        public void GameTime_StandsDuringTheDialogue_ThenRunsTwelveGameMinutesASecond_TurningTheClockAndTheSun()
        {
            // While the opening dialogue is open, the clock stays at 6:00.
            Run("wait 5");
            Assert.Equal((6, 0), (GameTime.Hour, GameTime.Minute));

            ReadDialogue(3);
            // 30 seconds at 12 game minutes a second is 6 hours, so 6:00 becomes 12:00.
            Run("wait 30");
            Assert.Equal((DayPhase.Day, 12), (GameTime.Phase, GameTime.Hour));
            var noon = Screen();
            Assert.Contains("ClockArrow: clock_arrow, turned 180°", noon);
            Assert.Contains("Sun: light 90° above the horizon", noon);

            // Another 6 hours reaches 18:00, when night begins.
            Run("wait 30");
            Assert.Equal((DayPhase.Night, 18), (GameTime.Phase, GameTime.Hour));
            Assert.Contains("DayText: Day 1", Screen());
            ReadDialogue(2);
            Run("wait 10");
            // The pattern needs a two-digit angle, 10 to 99 degrees below the horizon.
            Assert.Matches("Sun: light [1-9][0-9]° below the horizon", Screen());
        }

        [Fact]
        public void Form_IsLightByDayAndDarkByNight_OnThePlayerTheHeartTheHungerBarAndTheWorldItems()
        {
            var form = Demo.Resolve<PlayerFormModel>();
            var day = Screen();
            Assert.Equal(PlayerForm.Light, form.CurrentForm);
            Assert.Contains("EyesLight: eyes_light", day);
            Assert.Contains("HeartLight: heart_light", day);
            Assert.Contains("Fill: hunger_light", day);
            Assert.Contains("StickItem: stick_light", day);

            ReadDialogue(3);
            Run("wait 60");

            var night = Screen();
            Assert.Equal(PlayerForm.Dark, form.CurrentForm);
            Assert.Contains("EyesDark: eyes_dark", night);
            Assert.Contains("HeartDark: heart_dark", night);
            Assert.Contains("Fill: hunger_dark", night);
            Assert.Contains("StickItem: stick_dark", night);
        }

        [Fact]
        public void Walking_MovesFourUnitsASecondAlongTheKeysAxes_AndStopsAtSolidRock()
        {
            ReadDialogue(3);

            Run("hold d 0.5");
            // Half a second at 4 units a second is 2 units along x.
            Near(new Vector3(2f, 0f, 0f), PlayerAt);
            Run("hold w 0.5", "hold a 0.5");
            // Up 2 then left 2 goes from (2, 0, 0) to (0, 0, 2).
            Near(new Vector3(0f, 0f, 2f), PlayerAt);

            // Down 5 units leaves z at −3. Two seconds right would reach x 8, but the rock stops
            // the player near 3.15.
            Run("hold s 1.25", "hold d 2");
            Assert.InRange(PlayerAt.z, -3.05f, -2.95f);
            Assert.InRange(PlayerAt.x, 3.1f, 3.2f);
        }

        [Fact]
        public void Camera_FollowsThePlayer_AndWhatStandsLowerOnScreenIsDrawnInFront()
        {
            ReadDialogue(3);
            var camera = Demo.Find("Main Camera").transform;
            int PlayerOrder() => Demo.Find("Player").GetComponentsInChildren<SpriteRenderer>()[0].sortingOrder;
            int TreeOrder() => Demo.Get<SpriteRenderer>("Tree").sortingOrder;

            // The extra second lets the camera catch up before its position is checked.
            Run("hold w 0.5", "wait 1");
            // The camera keeps 10 above and 10 behind the player: z 2 gives −8, and later z −2
            // gives −12.
            Near(new Vector3(0f, 10f, -8f), camera.position);
            // Standing lower on screen means a higher sorting order, so the player is drawn in
            // front of the tree only when below it.
            Assert.True(PlayerOrder() < TreeOrder());

            Run("hold s 1", "wait 1");
            Near(new Vector3(0f, 10f, -12f), camera.position);
            Assert.True(PlayerOrder() > TreeOrder());
        }

        [Fact]
        public void Footsteps_SoundOfGroundOnLand_AndOfWaterInThePond()
        {
            ReadDialogue(3);

            Assert.Matches(@"^\[sound\] sfx Step(One|Two|Three) ", Run("footstep"));

            // Three units left and three down reaches the pond.
            Run("hold a 0.75", "hold s 0.75");
            Assert.Matches(@"^\[sound\] sfx StepWater(One|Two|Three) ", Run("footstep"));

            Run("hold d 1");
            Assert.Matches(@"^\[sound\] sfx Step(One|Two|Three) ", Run("footstep"));
        }

        [Fact]
        public void Cursor_IsTheDayCursorByDay_TheNightCursorByNight_AndTheSystemOneOnLeavingTheScene()
        {
            // The cursor is the last line of the screen dump.
            Assert.EndsWith("Cursor: cursor_day\n", Screen().Replace("\r", ""));

            ReadDialogue(3);
            Run("wait 60");
            Assert.EndsWith("Cursor: cursor_night\n", Screen().Replace("\r", ""));

            Run("click PauseButton", "wait 0.3", "click ExitButton", "frames 1");
            Assert.DoesNotContain("Cursor", Screen());
        }

        [Fact]
        public void EditableCollider_PointsOfTheGroundShape_AreAddedInsertedAndRemoved()
        {
            var ground = Demo.Get<EditableColliderTool>("Ground");

            // The insert goes before the old second point. Removing index 0 afterwards drops the
            // old first point, so the inserted point leads the list and the added one ends it.
            ground.InsertPoint(1, new Vector3(0, 0, -12));
            ground.AddPoint(new Vector3(-12, 0, 3));
            ground.RemovePoint(0);

            Assert.Equal(new[] { new Vector3(0, 0, -12), new Vector3(10, 0, -10), new Vector3(10, 0, 16),
                new Vector3(-10, 0, 16), new Vector3(-12, 0, 3) }, ground.points);
        }
    }
}
