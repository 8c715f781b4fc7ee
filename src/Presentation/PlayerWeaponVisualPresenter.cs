/*
 * Shows the item in the selected quick slot on the player's weapon view and hides the view when
 * the slot is empty or holds something that is not a weapon. Because it polls every frame instead
 * of listening to events, it remembers the last index and item and redraws only when either one
 * changes.
 */
using Domain;
using Model;
using View;
using Zenject;

namespace Presentation
{
    public sealed class PlayerWeaponVisualPresenter : IInitializable, ITickable
    {
        private readonly InventoryModel _inventory;
        private readonly QuickSlotSelectionModel _selection;
        private readonly PlayerWeaponView _view;

        /// <summary>
        /// What was drawn last; Initialize fills it through ForceRender, so the first Tick draws
        /// nothing unless the selection or item has changed since then.
        /// </summary>
        private ItemDefinition _lastRenderedItem;
        private int _lastSelectedIndex = -1;

        public PlayerWeaponVisualPresenter(
            InventoryModel inventory,
            QuickSlotSelectionModel selection,
            PlayerWeaponView view)
        {
            _inventory = inventory;
            _selection = selection;
            _view = view;
        }

        public void Initialize()
        {
            ForceRender();
        }

        public void Tick()
        {
            var selectedIndex = _selection.SelectedIndex;
            var slot = _inventory.GetSlot(selectedIndex);
            // An empty slot counts as holding no item, whatever its Item property returns.
            var item = slot.IsEmpty ? null : slot.Item;

            // Both values are checked because the same item can sit in another slot; switching to
            // it updates the cached index and still redraws.
            if (_lastSelectedIndex == selectedIndex && _lastRenderedItem == item)
            {
                return;
            }

            _lastSelectedIndex = selectedIndex;
            _lastRenderedItem = item;

            Render(item);
        }

        private void ForceRender()
        {
            var selectedIndex = _selection.SelectedIndex;
            var slot = _inventory.GetSlot(selectedIndex);
            var item = slot.IsEmpty ? null : slot.Item;

            _lastSelectedIndex = selectedIndex;
            _lastRenderedItem = item;

            Render(item);
        }

        private void Render(ItemDefinition item)
        {
            if (item == null || !item.IsWeapon)
            {
                _view.Hide();
                return;
            }

            _view.Render(item);
        }
    }
}
