using Domain;

namespace Model
{
    /// <summary>
    /// One inventory slot. Only InventoryModel changes it; emptying a slot also clears its Item.
    /// </summary>
    public sealed class InventorySlot
    {
        public ItemDefinition Item { get; private set; }
        public int Amount { get; private set; }
        public bool IsEmpty => Item == null || Amount <= 0;

        internal void Set(ItemDefinition item, int amount)
        {
            if (item == null || amount <= 0)
            {
                item = null;
                amount = 0;
            }

            Item = item;
            Amount = amount;
        }
    }
}
