/*
 * Checks CraftingService.TryCraft on an inventory with stacks of 12, where every recipe makes one
 * axe. Refusals must leave amounts, slot events and usage counts untouched, and the last test
 * traces a craft slot by slot.
 */
using System.Collections.Generic;
using Domain;
using Model;
using Xunit;
using static Game.Tests.TestData;

namespace Game.Tests
{
    public sealed class CraftingRulesTests
    {
        private readonly ItemDefinition _stick = Item(ItemPhase.Light);
        private readonly ItemDefinition _stone = Item(ItemPhase.Dark);
        private readonly ItemDefinition _axe = Item(ItemPhase.Light);
        private readonly ResourceUsageModel _usage = new();
        private readonly List<int> _changed = new();
        private InventoryModel _inventory;

        /// <summary>
        /// SlotChanged is subscribed after filling, so _changed holds only the slots the craft
        /// touches.
        /// </summary>
        private CraftingService Crafting(int slots, params (ItemDefinition Item, int Amount)[] contents)
        {
            _inventory = new InventoryModel(slots, 12);
            foreach (var (item, amount) in contents)
                _inventory.TryAdd(item, amount);
            _inventory.SlotChanged += _changed.Add;
            return new CraftingService(_inventory, _usage);
        }

        private CraftRecipeDefinition Recipe(params (ItemDefinition Item, int Amount)[] ingredients) =>
            Asset<CraftRecipeDefinition>().With("_outputItem", _axe).With("_outputAmount", 1).With("_ingredients",
                System.Array.ConvertAll(ingredients, i => new CraftIngredient().With("_item", i.Item).With("_amount", i.Amount)));

        private void AssertNothingChanged(params int[] amounts)
        {
            Assert.Equal(amounts, new[] { _inventory.GetAmount(_stick), _inventory.GetAmount(_stone), _inventory.GetAmount(_axe) });
            Assert.Empty(_changed);
            Assert.Equal((0, 0), (_usage.LightResourcesUsed, _usage.DarkResourcesUsed));
        }

        [Fact]
        public void Refused_WhenAnIngredientIsShort()
        {
            var crafting = Crafting(3, (_stick, 2));

            Assert.False(crafting.TryCraft(Recipe((_stick, 2), (_stone, 1))));

            AssertNothingChanged(2, 0, 0);
        }

        [Fact]
        public void Refused_WhenTheSameItemIsListedTwiceAndOnlyOneShareIsThere()
        {
            var crafting = Crafting(3, (_stick, 3));

            // Each line of 2 alone fits in 3 sticks, but together they need 4, so refusal shows
            // that lines of the same item are summed.
            Assert.False(crafting.TryCraft(Recipe((_stick, 2), (_stick, 2))));

            AssertNothingChanged(3, 0, 0);
        }

        [Fact]
        public void Refused_WhenTheOutputDoesNotFit()
        {
            // Taking 2 sticks and 1 stone leaves 1 stick and 11 stones, so neither slot empties
            // and the axe has no room.
            var crafting = Crafting(2, (_stick, 3), (_stone, 12));

            Assert.False(crafting.TryCraft(Recipe((_stick, 2), (_stone, 1))));

            AssertNothingChanged(3, 12, 0);
        }

        [Fact]
        public void Crafting_TakesIngredientsFromTheLastSlotsFirst_UsesFreedSlots_AndCountsEachPhase()
        {
            var crafting = Crafting(3, (_stick, 14), (_stone, 1));
            // Slots: 0 = 12 sticks, 1 = 2 sticks, 2 = 1 stone.

            Assert.True(crafting.TryCraft(Recipe((_stick, 3), (_stone, 1))));

            // The 3 sticks come from slot 1 (2) and then slot 0 (1), leaving 11; the stone empties
            // slot 2; the axe takes slot 1, the first empty slot. Usage counts 3 Light and 1 Dark,
            // and the Light axe output adds nothing.
            Assert.Equal(11, _inventory.GetSlot(0).Amount);
            Assert.Same(_axe, _inventory.GetSlot(1).Item);
            Assert.True(_inventory.GetSlot(2).IsEmpty);
            Assert.Equal((3, 1), (_usage.LightResourcesUsed, _usage.DarkResourcesUsed));
        }
    }
}
