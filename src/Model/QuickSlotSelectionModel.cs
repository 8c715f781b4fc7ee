/*
 * Tracks the selected quick slot, starting at index zero, and raises Changed only when a new valid
 * index is chosen.
 */
using System;

namespace Model
{
    public sealed class QuickSlotSelectionModel
    {
        public event Action<int> Changed;

        public int SelectedIndex { get; private set; }

        public QuickSlotSelectionModel()
        {
            SelectedIndex = 0;
        }

        public void Select(int index)
        {
            // Indices outside 0 to 4, such as -1 or 5, are ignored silently and leave the
            // selection unchanged.
            if (index < 0 || index > 4)
            {
                return;
            }

            if (SelectedIndex == index)
            {
                return;
            }

            SelectedIndex = index;
            Changed?.Invoke(SelectedIndex);
        }
    }
}
