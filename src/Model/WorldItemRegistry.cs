using System;
using System.Collections.Generic;
using View;

namespace Model
{
    /// <summary>
    /// World item views known to the game. Null or already registered items are ignored.
    /// </summary>
    public sealed class WorldItemRegistry
    {
        public event Action<WorldItemView> ItemRegistered;

        public IReadOnlyList<WorldItemView> Items => _items;

        private readonly List<WorldItemView> _items = new();

        public void Register(WorldItemView item)
        {
            if (item == null || _items.Contains(item))
            {
                return;
            }

            _items.Add(item);
            ItemRegistered?.Invoke(item);
        }
    }
}
