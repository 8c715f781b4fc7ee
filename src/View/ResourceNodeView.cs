using Domain;
using UnityEngine;

namespace View
{
    /// <summary>
    /// A harvestable node, such as a tree, showing the item it yields. While on cooldown its
    /// preview is hidden and its collider on the resource layer is off, so it is not detected.
    /// </summary>
    public sealed class ResourceNodeView : MonoBehaviour
    {
        [SerializeField] private ResourceNodeConfig _config;
        [SerializeField] private Collider _interactionCollider;
        [SerializeField] private SpriteRenderer _previewRenderer;
        [SerializeField] private InteractionHintView _hint;

        public ResourceNodeConfig Config => _config;

        private void Awake()
        {
            if (_interactionCollider == null)
                _interactionCollider = GetComponent<Collider>();
            HideInteractionHintImmediate();
        }

        public void SetItemPreview(ItemDefinition item)
        {
            if (_previewRenderer != null)
                _previewRenderer.sprite = item != null ? item.Icon : null;
        }

        public void SetAvailable(bool isAvailable)
        {
            if (_previewRenderer != null)
                _previewRenderer.enabled = isAvailable;
            if (_interactionCollider != null)
                _interactionCollider.enabled = isAvailable;
        }

        public void ShowInteractionHint()
        {
            if (_hint != null)
                _hint.Show();
        }

        public void HideInteractionHint()
        {
            if (_hint != null)
                _hint.Hide();
        }

        public void HideInteractionHintImmediate()
        {
            if (_hint != null)
                _hint.HideImmediate();
        }
    }
}
