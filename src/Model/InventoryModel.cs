using System;
using System.Collections.Generic;
using Domain;

namespace Model
{
    /// <summary>
    /// Fixed row of slots (the installer gives 0-4 to the quick bar, the rest to the main
    /// inventory). Every change is all or nothing, and SlotChanged fires once for each slot whose
    /// item or amount really changed.
    /// </summary>
    public sealed class InventoryModel
    {
        public event Action<int> SlotChanged;

        private readonly InventorySlot[] _slots;
        private readonly int _maxStack;

        public InventoryModel(int slotCount, int maxStack)
        {
            _slots = new InventorySlot[Math.Max(0, slotCount)];
            for (var index = 0; index < _slots.Length; index++)
            {
                _slots[index] = new InventorySlot();
            }

            _maxStack = maxStack;
        }

        /// <summary>
        /// Null for an index outside the slots.
        /// </summary>
        public InventorySlot GetSlot(int index)
        {
            return IsValid(index) ? _slots[index] : null;
        }

        public int GetAmount(ItemDefinition item)
        {
            var amount = 0;
            for (var index = 0; index < _slots.Length; index++)
            {
                var slot = _slots[index];
                if (item != null && !slot.IsEmpty && slot.Item == item)
                {
                    amount += slot.Amount;
                }
            }

            return amount;
        }

        /// <summary>
        /// Tops up stacks of the item first, then fills empty slots from index 0. When not all of
        /// the amount fits, nothing is added.
        /// </summary>
        public bool TryAdd(ItemDefinition item, int amount)
        {
            var before = Snapshot();
            return Commit(before, Add(item, amount));
        }

        /// <summary>
        /// Takes every ingredient out and adds the given item, or changes nothing when an
        /// ingredient is missing or the given item does not fit.
        /// </summary>
        public bool TryExchange(IReadOnlyList<CraftIngredient> taken, ItemDefinition given, int givenAmount)
        {
            var before = Snapshot();
            var done = true;
            for (var index = 0; index < taken.Count && done; index++)
            {
                done = taken[index] != null && Remove(taken[index].Item, taken[index].Amount);
            }

            return Commit(before, done && Add(given, givenAmount));
        }

        /// <summary>
        /// An empty target takes the stack; the same item merges up to the stack limit and the
        /// rest stays behind; another item swaps places.
        /// </summary>
        public void MoveOrMerge(int fromIndex, int toIndex)
        {
            if (fromIndex == toIndex || !IsValid(fromIndex) || !IsValid(toIndex) || _slots[fromIndex].IsEmpty)
            {
                return;
            }

            var before = Snapshot();
            var from = _slots[fromIndex];
            var to = _slots[toIndex];
            if (!to.IsEmpty && to.Item == from.Item)
            {
                var moved = Math.Max(0, Math.Min(from.Amount, _maxStack - to.Amount));
                to.Set(to.Item, to.Amount + moved);
                from.Set(from.Item, from.Amount - moved);
            }
            else
            {
                var item = to.Item;
                var amount = to.Amount;
                to.Set(from.Item, from.Amount);
                from.Set(item, amount);
            }

            Commit(before, true);
        }

        public void RemoveAt(int index)
        {
            if (!IsValid(index))
            {
                return;
            }

            var before = Snapshot();
            _slots[index].Set(null, 0);
            Commit(before, true);
        }

        /// <summary>
        /// Fails without change when the slot holds less than the amount.
        /// </summary>
        public bool TryRemoveFromSlot(int index, int amount)
        {
            if (!IsValid(index) || amount <= 0 || _slots[index].IsEmpty || _slots[index].Amount < amount)
            {
                return false;
            }

            var before = Snapshot();
            _slots[index].Set(_slots[index].Item, _slots[index].Amount - amount);
            return Commit(before, true);
        }

        private bool IsValid(int index)
        {
            return index >= 0 && index < _slots.Length;
        }

        private bool Add(ItemDefinition item, int amount)
        {
            if (item == null || amount <= 0)
            {
                return false;
            }

            // Pass 0 tops up stacks of the item, pass 1 fills empty slots.
            for (var pass = 0; pass < 2; pass++)
            {
                for (var index = 0; index < _slots.Length && amount > 0; index++)
                {
                    var slot = _slots[index];
                    var fits = pass == 0 ? !slot.IsEmpty && slot.Item == item : slot.IsEmpty;
                    var added = Math.Min(amount, _maxStack - slot.Amount);
                    if (!fits || added <= 0)
                    {
                        continue;
                    }

                    slot.Set(item, slot.Amount + added);
                    amount -= added;
                }
            }

            return amount == 0;
        }

        private bool Remove(ItemDefinition item, int amount)
        {
            if (GetAmount(item) < amount)
            {
                return false;
            }

            // Taken from the last slot backwards, so the quick slots are emptied last.
            for (var index = _slots.Length - 1; index >= 0 && amount > 0; index--)
            {
                var slot = _slots[index];
                if (slot.IsEmpty || slot.Item != item)
                {
                    continue;
                }

                var removed = Math.Min(amount, slot.Amount);
                slot.Set(item, slot.Amount - removed);
                amount -= removed;
            }

            return true;
        }

        private (ItemDefinition Item, int Amount)[] Snapshot()
        {
            var contents = new (ItemDefinition, int)[_slots.Length];
            for (var index = 0; index < _slots.Length; index++)
            {
                contents[index] = (_slots[index].Item, _slots[index].Amount);
            }

            return contents;
        }

        /// <summary>
        /// A failed change puts the snapshot back silently; a kept one reports the slots that
        /// differ from it.
        /// </summary>
        private bool Commit((ItemDefinition Item, int Amount)[] before, bool keep)
        {
            for (var index = 0; index < _slots.Length; index++)
            {
                var slot = _slots[index];
                if (slot.Item == before[index].Item && slot.Amount == before[index].Amount)
                {
                    continue;
                }

                if (keep)
                {
                    SlotChanged?.Invoke(index);
                }
                else
                {
                    slot.Set(before[index].Item, before[index].Amount);
                }
            }

            return keep;
        }
    }
}
