/*
 * Inventory screen view. Awake gives each slot view its array index, and the slot views call the
 * internal OnSlot methods, which re-raise the calls as public events with that index. State is
 * drawn back through RenderAll, RenderSlot, RenderQuickSlotSelection and the tooltip and drag icon
 * methods. IsPointerOutsideInventory reports whether a screen point misses every active inventory
 * area. The slots, toggle button, tooltip and drag icon are used without null checks, so each must
 * be assigned.
 */
using System;
using Domain;
using Model;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace View
{
    /// <summary>
    /// Inventory screen: quick slots 0-4 always on screen, main slots 5-24 on a panel the toggle
    /// button shows and hides, a tooltip and the icon that follows a drag. It raises the slots'
    /// pointer and drag events and renders what it is given.
    /// </summary>
    public sealed class InventoryPanelView : MonoBehaviour
    {
        [Header("Slots")]
        [SerializeField] private InventorySlotView[] _slotViews;

        [Header("Main Inventory")]
        [SerializeField] private UIPanelTweenView _mainSlotsPanel;
        [SerializeField] private Button _toggleMainButton;

        /// <summary>
        /// The quick bar and main panel areas; a drop outside every active one deletes the item.
        /// </summary>
        [SerializeField] private RectTransform[] _inventoryAreas;

        [Header("Tooltip")]
        [SerializeField] private RectTransform _tooltipRoot;
        [SerializeField] private TMP_Text _tooltipTitleText;
        [SerializeField] private TMP_Text _tooltipDescriptionText;
        [SerializeField] private Vector3 _tooltipOffset = new Vector3(0f, 80f, 0f);

        [Header("Drag")]
        [SerializeField] private Image _dragIcon;

        public event Action<int, PointerEventData> BeginDragRequested;
        public event Action<PointerEventData> DragRequested;
        public event Action<PointerEventData> EndDragRequested;
        public event Action<int, PointerEventData> DropRequested;
        public event Action<int, RectTransform> SlotPointerEntered;
        public event Action SlotPointerExited;
        public event Action<bool> MainInventoryVisibilityChanged;

        private void Awake()
        {
            // The slot index is the array position, so the order set in the inspector decides
            // which views are quick slots and which are main slots.
            for (int i = 0; i < _slotViews.Length; i++)
            {
                _slotViews[i].Initialize(this, i);
            }

            _toggleMainButton.onClick.AddListener(OnToggleMainClicked);
            HideTooltip();
            HideDrag();
        }

        private void OnDestroy()
        {
            _toggleMainButton.onClick.RemoveListener(OnToggleMainClicked);
        }

        public void RenderAll(InventoryModel inventory)
        {
            // This reads one model slot for each slot view, using the same index.
            for (int i = 0; i < _slotViews.Length; i++)
            {
                RenderSlot(i, inventory.GetSlot(i));
            }
        }

        /// <summary>
        /// An empty slot may still hold a stale item, so IsEmpty decides what is drawn.
        /// </summary>
        public void RenderSlot(int index, InventorySlot slot)
        {
            // Indices that have no slot view are ignored.
            if (index < 0 || index >= _slotViews.Length)
                return;

            bool isEmpty = slot == null || slot.IsEmpty;
            // For example, a null or empty slot renders (null, 0), and any other slot renders its
            // item's icon and amount.
            _slotViews[index].Render(isEmpty ? null : slot.Item.Icon, isEmpty ? 0 : slot.Amount);
        }

        public void RenderQuickSlotSelection(int index)
        {
            // The selection frame shows on the one matching view only. An index with no view, such
            // as -1, clears every frame.
            for (int i = 0; i < _slotViews.Length; i++)
            {
                _slotViews[i].SetSelected(i == index);
            }
        }

        public void ShowTooltip(ItemDefinition item, RectTransform slotRect)
        {
            _tooltipTitleText.text = item.Title;
            _tooltipDescriptionText.text = item.Description;
            // The offset is added to the slot's position, so by default the tooltip sits 80 units
            // above it.
            _tooltipRoot.position = slotRect.position + _tooltipOffset;
            _tooltipRoot.gameObject.SetActive(true);
        }

        public void HideTooltip()
        {
            _tooltipRoot.gameObject.SetActive(false);
        }

        public void ShowDrag(Sprite icon, Vector2 position)
        {
            _dragIcon.sprite = icon;
            _dragIcon.gameObject.SetActive(true);
            // The position is set right away, so the icon never appears at its previous spot.
            MoveDrag(position);
        }

        public void MoveDrag(Vector2 position)
        {
            _dragIcon.transform.position = position;
        }

        public void HideDrag()
        {
            _dragIcon.gameObject.SetActive(false);
            _dragIcon.sprite = null;
        }

        public bool IsPointerOutsideInventory(Vector2 screenPosition)
        {
            for (int i = 0; i < _inventoryAreas.Length; i++)
            {
                RectTransform area = _inventoryAreas[i];

                // Areas that are not active in the hierarchy are skipped, so a panel that is
                // switched off cannot catch the point.
                if (area.gameObject.activeInHierarchy &&
                    RectTransformUtility.RectangleContainsScreenPoint(area, screenPosition))
                {
                    return false;
                }
            }

            // This also returns true when no areas are set.
            return true;
        }

        internal void OnSlotBeginDrag(int index, PointerEventData eventData)
        {
            BeginDragRequested?.Invoke(index, eventData);
        }

        internal void OnSlotDrag(PointerEventData eventData)
        {
            DragRequested?.Invoke(eventData);
        }

        internal void OnSlotEndDrag(PointerEventData eventData)
        {
            EndDragRequested?.Invoke(eventData);
        }

        internal void OnSlotDrop(int index, PointerEventData eventData)
        {
            DropRequested?.Invoke(index, eventData);
        }

        internal void OnSlotPointerEntered(int index, RectTransform slotRect)
        {
            SlotPointerEntered?.Invoke(index, slotRect);
        }

        internal void OnSlotPointerExited()
        {
            SlotPointerExited?.Invoke();
        }

        private void OnToggleMainClicked()
        {
            // The new state is the inverse of the panel's current IsVisible, read before Show or
            // Hide, and the event carries that new value.
            bool isVisible = !_mainSlotsPanel.IsVisible;

            if (isVisible)
                _mainSlotsPanel.Show();
            else
                _mainSlotsPanel.Hide();

            MainInventoryVisibilityChanged?.Invoke(isVisible);
        }
    }
}
