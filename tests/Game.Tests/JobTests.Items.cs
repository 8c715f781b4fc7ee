// Job tests of items: hunger, picking up, harvesting, the bag, quick slots, eating and using, and crafting, each
// through the running demo scene with the player's keys, clicks and drags.
using Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public sealed class ItemJobTests : JobTest
    {
        [Fact]
        public void Hunger_DrainsWithGameTime_WarnsOnceHungry_AndSlowsThePlayer()
        {
            var hunger = Demo.Resolve<PlayerHungerModel>();
            ReadDialogue(3);
            // No warning after 31 seconds, then exactly one in the next second, which brackets
            // when hunger turns low.
            Assert.DoesNotContain("HungerLow", Run("wait 31"));

            Assert.Contains("[sound] sfx HungerLow", Run("wait 1"));
            var screen = Screen();
            Assert.Contains("Text: I'm getting hungry...", screen);
            Assert.Contains("Fill: hunger_light fill 0.69", screen);
            Run("hold d 1");
            // Walking is 4 units a second, so ending 3 units away after 1 second shows the
            // slowdown.
            Near(new Vector3(3f, 0f, 0f), PlayerAt);
        }

        [Fact]
        public void PickingUp_PutsTheNearItemInTheBag_AndItComesBackTwentySecondsLater()
        {
            ReadDialogue(3);
            Run("hold d 0.5");
            Assert.Contains("Hint: E: pick up", Screen());

            Assert.Contains("[sound] sfx ItemPickUp", Run("press e"));
            Assert.Equal(2, Inventory.GetAmount(Item("Light stick")));
            Assert.Matches(@"Slot0\s+Icon: stick_light\s+Amount: 2", Screen());
            // Gone at 19.5 seconds and back at 20.1, which brackets the twenty-second return.
            Assert.DoesNotContain("StickItem", Run("wait 19.5", "screen"));
            Assert.Contains("StickItem: stick_light", Run("wait 0.6", "screen"));
        }

        [Fact]
        public void Harvesting_TheTreeGivesSticks_ThenRestsTwentySeconds()
        {
            ReadDialogue(3);
            Run("hold a 0.75");
            Assert.Contains("Hint: E: harvest", Screen());

            Assert.Contains("[sound] sfx ItemPickUp", Run("press e"));
            Assert.Equal(2, Inventory.GetAmount(Item("Light stick")));
            Assert.DoesNotContain("Preview", Screen());
            // A second press while the tree rests prints nothing and adds nothing.
            Assert.Equal("", Run("press e"));
            Assert.Equal(2, Inventory.GetAmount(Item("Light stick")));

            // 20.1 seconds is just past the twenty-second rest.
            Assert.Contains("Preview: stick_light", Run("wait 20.1", "screen"));
        }

        [Fact]
        public void Bag_DraggingMovesAndMergesStacks_AndDroppingOutsideThrowsOneAway()
        {
            ReadDialogue(3);
            // The 11 given plus the 2 picked up make 13: slot 0 fills to 12 and slot 1 holds 1.
            var stick = Give("Light stick", 11);
            Run("hold d 0.5", "press e", "click BagButton", "wait 0.3");

            Run("drag Slot1 Slot7");
            Assert.Equal((stick, 1), (Inventory.GetSlot(7).Item, Inventory.GetSlot(7).Amount));
            Run("drag Slot0 Slot7");
            // Merging 12 onto the 1 in slot 7 tops it to 12 and leaves 1 in slot 0.
            Assert.Equal((1, 12), (Inventory.GetSlot(0).Amount, Inventory.GetSlot(7).Amount));

            // Dropping outside throws the 1 left in slot 0 away, so the total goes from 13 to 12.
            Assert.Contains("[sound] sfx ItemDelete", Run("pointer 100 900", "drag Slot0 outside"));
            Assert.True(Inventory.GetSlot(0).IsEmpty);
            Assert.Equal(12, Inventory.GetAmount(stick));
            Assert.Matches(@"Slot7\s+Icon: stick_light\s+Amount: 12", Screen());
        }

        [Fact]
        public void QuickSlots_KeysSelectASlot_AndTheHandHoldsTheWeaponOfTheSelectedOne()
        {
            ReadDialogue(3);
            Give("Light daggers");
            Run("hold d 0.5", "press e");
            Assert.Contains("Weapon: daggers_light", Screen());

            Assert.Contains("[sound] sfx SelectItemInMiniInventory", Run("press 2"));
            var screen = Screen();
            // Number keys are one-based: key 2 selects index 1.
            Assert.Equal(1, Demo.Resolve<QuickSlotSelectionModel>().SelectedIndex);
            Assert.Matches(@"Slot1\s+Icon: stick_light\s+Amount: 2\s+Selected: slot_selected", screen);
            Assert.DoesNotContain("Weapon:", screen);

            Run("press 1");
            screen = Screen();
            Assert.Contains("Weapon: daggers_light", screen);
            Assert.Contains("Text: Right mouse button to attack.", screen);
        }

        [Fact]
        public void EatingAndUsing_ABerryFeedsTheHungryPlayer_AndASwiftPotionSpeedsHimUp()
        {
            ReadDialogue(3);
            Run("hold d 1.5", "press e");
            var berry = Item("Sun berry");
            var potion = Give("Swift potion");
            // After 32 seconds the player is hungry, so the berry is eaten and hunger rises.
            Run("wait 32");

            var said = Run("press f");
            Assert.Contains("[sound] sfx HungerUp", said);
            Assert.Contains("[sound] sfx Eat", said);
            Assert.Equal(2, Inventory.GetAmount(berry));
            Assert.Contains("Text: Yum!", Screen());

            Assert.Contains("[sound] sfx Drink", Run("press 2", "press f"));
            Assert.Equal(0, Inventory.GetAmount(potion));
            Run("hold a 0.5");
            Near(new Vector3(3f, 0f, 0f), PlayerAt);
        }

        [Fact]
        public void Crafting_AtTheStation_TurnsIngredientsIntoTheChosenItem_AndCountsTheResourcesUsed()
        {
            ReadDialogue(3);
            Run("hold d 0.5", "press e", "hold d 0.5", "press e", "hold a 1", "hold s 0.75");
            Assert.Contains("Hint: E: craft", Screen());
            Assert.Contains("[sound] sfx OpenCrafting", Run("press e", "wait 0.3"));

            Run("click Recipe(Clone)#1");
            Assert.Contains("RecipeTitle: Light daggers", Screen());
            Assert.Contains("[sound] sfx ItemCraft", Run("click CraftButton"));
            Assert.Equal((1, 0, 0), (Inventory.GetAmount(Item("Light daggers")),
                Inventory.GetAmount(Item("Light stick")), Inventory.GetAmount(Item("Light stone"))));
            // All 4 light ingredients are spent on the daggers, so sticks and stones are back to
            // 0.
            Assert.Equal(4, Demo.Resolve<ResourceUsageModel>().LightResourcesUsed);
            Assert.Contains("Text: A new weapon!", Run("wait 0.3", "screen"));
            // With no ingredients left, a second craft makes no sound.
            Assert.DoesNotContain("ItemCraft", Run("click CraftButton"));

            // Walking away from the station closes the crafting window.
            Assert.Contains("[sound] sfx CloseCrafting", Run("hold w 0.5"));
        }
    }
}
