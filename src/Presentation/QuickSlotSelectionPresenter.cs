/*
 * Turns quick-slot key presses into selection changes and keeps the inventory panel's highlight in
 * step. Initialize enables the input and draws the current selection; Dispose unsubscribes and
 * disables the input. Each selection change redraws the highlight and, when the newly chosen slot
 * holds a weapon, shows a hint about attacking. Tick plays the select sound only when a press
 * actually changes the selected index.
 */
using Model;
using View;
using Zenject;

namespace Presentation
{
    public sealed class QuickSlotSelectionPresenter : IInitializable, ITickable, System.IDisposable
    {
        private const float SelectItemVolume = 0.8f;

        private readonly IPlayerInventoryInput _input;
        private readonly QuickSlotSelectionModel _selection;
        private readonly InventoryModel _inventory;
        private readonly InventoryPanelView _view;
        private readonly MiniTalkService _miniTalk;
        private readonly ISoundService _soundService;

        public QuickSlotSelectionPresenter(
            IPlayerInventoryInput input,
            QuickSlotSelectionModel selection,
            InventoryModel inventory,
            InventoryPanelView view,
            MiniTalkService miniTalk,
            ISoundService soundService)
        {
            _input = input;
            _selection = selection;
            _inventory = inventory;
            _view = view;
            _miniTalk = miniTalk;
            _soundService = soundService;
        }

        public void Initialize()
        {
            _input.Enable();

            _selection.Changed += OnSelectionChanged;
            // Draws the selection that was in place before the subscription, since Changed reports
            // only later changes.
            _view.RenderQuickSlotSelection(_selection.SelectedIndex);
        }

        public void Dispose()
        {
            _selection.Changed -= OnSelectionChanged;
            _input.Disable();
        }

        public void Tick()
        {
            var pressedIndex = _input.QuickSlotPressedIndex;

            if (pressedIndex < 0)
            {
                return;
            }

            // Comparing the index before and after the call means that pressing the slot that is
            // already selected plays no sound.
            var previousSelectedIndex = _selection.SelectedIndex;

            _selection.Select(pressedIndex);

            if (_selection.SelectedIndex != previousSelectedIndex)
            {
                _soundService.Play(SoundType.SelectItemInMiniInventory, SelectItemVolume);
            }
        }

        private void OnSelectionChanged(int selectedIndex)
        {
            _view.RenderQuickSlotSelection(selectedIndex);

            ShowWeaponHintIfNeeded(selectedIndex);
        }

        /// <summary>
        /// Returns early for an empty slot, a missing item or an item that is not a weapon, so only
        /// weapons bring up the attack hint.
        /// </summary>
        private void ShowWeaponHintIfNeeded(int selectedIndex)
        {
            var slot = _inventory.GetSlot(selectedIndex);

            if (slot.IsEmpty)
            {
                return;
            }

            if (slot.Item == null)
            {
                return;
            }

            if (!slot.Item.IsWeapon)
            {
                return;
            }

            _miniTalk.Show(MiniTalkMessageType.AttackWithRightMouse);
        }
    }
}
