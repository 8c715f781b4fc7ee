/*
 * Keeps the inventory panel in step with InventoryModel and turns pointer events into inventory
 * operations. Slot changes re-render single slots, while Initialize renders everything once. A
 * drag starts only from a non-empty slot and records its index. A drop on a slot moves or merges
 * into it, while ending a drag outside the panel without a drop deletes the source item. Tooltips
 * follow the hovered slot, and opening or closing the main panel plays a sound.
 */
using System;
using Model;
using UnityEngine;
using UnityEngine.EventSystems;
using View;
using Zenject;

namespace Presentation
{
    public sealed class InventoryPresenter : IInitializable, IDisposable
    {
        /// <summary>
        /// Marks that no drag is in progress; the drag, drop and end-drag handlers do nothing while
        /// it is set.
        /// </summary>
        private const int UndefinedSlotIndex = -1;
        private const float OpenInventoryVolume = 0.9f;
        private const float CloseInventoryVolume = 0.9f;
        
        private readonly InventoryModel _inventory;
        private readonly InventoryPanelView _view;
        private readonly ISoundService _soundService;

        private int _dragFromIndex = UndefinedSlotIndex;
        /// <summary>
        /// True once a drop landed on a slot during the current drag, which stops the end-drag step
        /// from deleting the item.
        /// </summary>
        private bool _droppedOnSlot;

        public InventoryPresenter(
            InventoryModel inventory,
            InventoryPanelView view,
            ISoundService soundService)
        {
            _inventory = inventory;
            _view = view;
            _soundService = soundService;
        }

        public void Initialize()
        {
            _inventory.SlotChanged += OnSlotChanged;

            _view.BeginDragRequested += OnBeginDragRequested;
            _view.DragRequested += OnDragRequested;
            _view.EndDragRequested += OnEndDragRequested;
            _view.DropRequested += OnDropRequested;
            _view.SlotPointerEntered += OnSlotPointerEntered;
            _view.SlotPointerExited += OnSlotPointerExited;
            _view.MainInventoryVisibilityChanged += OnMainInventoryVisibilityChanged;

            // Initial full render after subscribing; later updates come slot by slot.
            _view.RenderAll(_inventory);
        }

        public void Dispose()
        {
            _inventory.SlotChanged -= OnSlotChanged;

            _view.BeginDragRequested -= OnBeginDragRequested;
            _view.DragRequested -= OnDragRequested;
            _view.EndDragRequested -= OnEndDragRequested;
            _view.DropRequested -= OnDropRequested;
            _view.SlotPointerEntered -= OnSlotPointerEntered;
            _view.SlotPointerExited -= OnSlotPointerExited;
            _view.MainInventoryVisibilityChanged -= OnMainInventoryVisibilityChanged;
        }

        private void OnSlotChanged(int index)
        {
            _view.RenderSlot(index, _inventory.GetSlot(index));
        }

        private void OnMainInventoryVisibilityChanged(bool isVisible)
        {
            if (isVisible)
            {
                _soundService.Play(SoundType.OpenInventory, OpenInventoryVolume, 1f);
                return;
            }

            _soundService.Play(SoundType.CloseInventory, CloseInventoryVolume, 1f);
        }

        private void OnBeginDragRequested(int index, PointerEventData eventData)
        {
            var slot = _inventory.GetSlot(index);
            // Dragging an empty slot starts nothing, so the drag events that follow are ignored.
            if (slot.IsEmpty)
                return;

            // The tooltip is hidden while an item is carried.
            _view.HideTooltip();
            _dragFromIndex = index;
            _droppedOnSlot = false;

            _soundService.Play(SoundType.TakeItemInInventory, 1f, 1f);
            
            _view.ShowDrag(slot.Item.Icon, eventData.position);
        }

        private void OnDragRequested(PointerEventData eventData)
        {
            if (_dragFromIndex == UndefinedSlotIndex)
                return;

            _view.MoveDrag(eventData.position);
        }

        private void OnDropRequested(int targetIndex, PointerEventData eventData)
        {
            if (_dragFromIndex == UndefinedSlotIndex)
                return;

            _droppedOnSlot = true;
            // The model decides between moving and merging; the slot re-renders come back through
            // SlotChanged.
            _inventory.MoveOrMerge(_dragFromIndex, targetIndex);
            // After this reset, an end-drag that follows sees no drag in progress and returns
            // early.
            ResetDrag();
        }

        private void OnEndDragRequested(PointerEventData eventData)
        {
            if (_dragFromIndex == UndefinedSlotIndex)
                return;

            // Releasing outside the panel without a drop deletes the whole source slot; releasing
            // over the panel but not on a slot just cancels.
            if (!_droppedOnSlot && _view.IsPointerOutsideInventory(eventData.position))
            {
                _soundService.Play(SoundType.ItemDelete, 1f, 1f);
                _inventory.RemoveAt(_dragFromIndex);
            }
            
            // The pickup sound plays at every end of a drag, including after a delete.
            _soundService.Play(SoundType.TakeItemInInventory, 1f, 1f);
            ResetDrag();
        }

        private void ResetDrag()
        {
            _dragFromIndex = UndefinedSlotIndex;
            _droppedOnSlot = false;
            _view.HideDrag();
        }

        private void OnSlotPointerEntered(int index, RectTransform slotRectTransform)
        {
            var slot = _inventory.GetSlot(index);
            // Null is checked as well as empty, and both are treated as nothing to describe.
            if (slot == null || slot.IsEmpty)
            {
                _view.HideTooltip();
                return;
            }

            _view.ShowTooltip(slot.Item, slotRectTransform);
        }

        private void OnSlotPointerExited()
        {
            _view.HideTooltip();
        }
    }
}
