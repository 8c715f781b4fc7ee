/*
 * Checks InventoryModel's slot rules with stacks of 12: where added items land, that an add is all
 * or nothing, how moves swap, and how removal fails or empties a slot. SlotChanged indexes are
 * logged only after the starting contents are in.
 */
using System.Collections.Generic;
using Domain;
using Model;
using Xunit;
using static Game.Tests.TestData;

namespace Game.Tests
{
    public sealed class InventoryRulesTests
    {
        private readonly ItemDefinition _stick = Item(ItemPhase.Light);
        private readonly ItemDefinition _stone = Item(ItemPhase.Dark);
        private readonly List<int> _changed = new();

        private InventoryModel Inventory(int slots, params (ItemDefinition Item, int Amount)[] contents)
        {
            var inventory = new InventoryModel(slots, 12);
            foreach (var (item, amount) in contents)
                Assert.True(inventory.TryAdd(item, amount));
            inventory.SlotChanged += _changed.Add;
            return inventory;
        }

        private static void AssertSlot(InventoryModel inventory, int index, ItemDefinition item, int amount)
        {
            Assert.Same(item, inventory.GetSlot(index).Item);
            Assert.Equal(amount, inventory.GetSlot(index).Amount);
        }

        [Fact]
        public void Add_TopsUpStacksBeforeFillingEmptySlotsFromTheStart()
        {
            var inventory = Inventory(4, (_stick, 10), (_stone, 1));

            // Of the 15 sticks, 2 top up slot 0 to 12, passing the stone in slot 1; then 12 fill
            // slot 2 and 1 goes to slot 3.
            Assert.True(inventory.TryAdd(_stick, 15));

            AssertSlot(inventory, 0, _stick, 12);
            AssertSlot(inventory, 1, _stone, 1);
            AssertSlot(inventory, 2, _stick, 12);
            AssertSlot(inventory, 3, _stick, 1);
            Assert.Equal(new[] { 0, 2, 3 }, _changed);
        }

        [Fact]
        public void Add_ThatDoesNotAllFit_AddsNothing()
        {
            var inventory = Inventory(2, (_stick, 10), (_stone, 12));

            // Only 2 more sticks fit in slot 0 and no slot is empty, so all 3 are refused rather
            // than 2 added.
            Assert.False(inventory.TryAdd(_stick, 3));

            AssertSlot(inventory, 0, _stick, 10);
            AssertSlot(inventory, 1, _stone, 12);
            Assert.Empty(_changed);
        }

        [Fact]
        public void Move_OntoAnotherItem_Swaps()
        {
            var inventory = Inventory(2, (_stick, 5), (_stone, 2));

            // Moving slot 1 onto slot 0 swaps the stone and sticks and reports slot 0 before slot
            // 1.
            inventory.MoveOrMerge(1, 0);

            AssertSlot(inventory, 0, _stone, 2);
            AssertSlot(inventory, 1, _stick, 5);
            Assert.Equal(new[] { 0, 1 }, _changed);
        }

        [Fact]
        public void Move_OntoItself_OrFromAnEmptySlot_ChangesNothing()
        {
            var inventory = Inventory(3, (_stick, 5));

            inventory.MoveOrMerge(0, 0);
            // Slot 2 is empty, so moving it onto slot 0 is ignored like the self-move.
            inventory.MoveOrMerge(2, 0);

            AssertSlot(inventory, 0, _stick, 5);
            Assert.Empty(_changed);
        }

        [Fact]
        public void Remove_MoreThanTheSlotHolds_FailsWithoutChange_AndRemoveAtEmptiesTheSlot()
        {
            var inventory = Inventory(2, (_stick, 5));

            // 6 is more than the 5 in slot 0, so nothing is taken.
            Assert.False(inventory.TryRemoveFromSlot(0, 6));
            AssertSlot(inventory, 0, _stick, 5);
            Assert.Empty(_changed);

            inventory.RemoveAt(0);

            Assert.Null(inventory.GetSlot(0).Item);
            Assert.Equal(0, inventory.GetAmount(_stick));
            Assert.Equal(new[] { 0 }, _changed);
        }
    }
}
