/*
 * Draws one inventory slot and forwards the EventSystem's pointer and drag callbacks to its panel.
 * Initialize must run first, as the panel's Awake does, because every handler calls _panel with
 * the stored index. Render shows an icon and a count only for a positive amount.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace View
{
    /// <summary>
    /// One inventory slot: icon, amount and the quick slot selection frame. The EventSystem's
    /// pointer and drag calls go to the panel with this slot's index.
    /// </summary>
    public sealed class InventorySlotView :
        MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler,
        IBeginDragHandler,
        IDragHandler,
        IEndDragHandler,
        IDropHandler
    {
        [SerializeField] private Image _iconImage;
        [SerializeField] private TMP_Text _amountText;
        [SerializeField] private GameObject _selectionFrame;

        private InventoryPanelView _panel;
        private int _index;

        public void Initialize(InventoryPanelView panel, int index)
        {
            _panel = panel;
            _index = index;
        }

        /// <summary>
        /// An amount of 0 shows an empty slot.
        /// </summary>
        public void Render(Sprite icon, int amount)
        {
            // For example, Render(icon, 0) or a negative amount clears both icon and text, while
            // Render(null, 3) shows "3" with the image disabled.
            bool isEmpty = amount <= 0;
            _iconImage.sprite = isEmpty ? null : icon;
            // The Image is disabled when it has no sprite, so an empty slot does not draw a plain
            // filled rectangle.
            _iconImage.enabled = _iconImage.sprite != null;
            _amountText.text = isEmpty ? string.Empty : amount.ToString();
        }

        public void SetSelected(bool isSelected)
        {
            if (_selectionFrame != null)
                _selectionFrame.SetActive(isSelected);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The cast needs the slot to be a UI object with a RectTransform, and that rect is
            // passed on to place the tooltip.
            _panel.OnSlotPointerEntered(_index, (RectTransform)transform);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _panel.OnSlotPointerExited();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _panel.OnSlotBeginDrag(_index, eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            _panel.OnSlotDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _panel.OnSlotEndDrag(eventData);
        }

        public void OnDrop(PointerEventData eventData)
        {
            // The EventSystem sends OnDrop to the slot under the pointer, so this index is the
            // target slot. Begin, drag and end drag go to the slot where the drag started.
            _panel.OnSlotDrop(_index, eventData);
        }
    }
}
