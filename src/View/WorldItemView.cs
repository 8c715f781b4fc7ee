using Domain;
using UnityEngine;

namespace View
{
    /// <summary>
    /// An item lying in the world, found by its collider on the item layer. Its item and sprite
    /// follow the day phase as the spawn config sets.
    /// </summary>
    public sealed class WorldItemView : MonoBehaviour
    {
        [SerializeField] private ItemSpawnConfig _config;
        [SerializeField] private SpriteRenderer _spriteRenderer;
        [SerializeField] private InteractionHintView _hint;

        private ItemDefinition _item;

        /// <summary>
        /// The item of the phase last applied; the day item until then.
        /// </summary>
        public ItemDefinition Item => _item;
        public int Amount => _config.Amount;
        public bool ShouldRespawn => _config.RespawnAfterPickup;
        public float RespawnSeconds => _config.RespawnSeconds;

        private void Awake()
        {
            ApplyPhase(false);
            HideInteractionHintImmediate();
        }

        public void ApplyPhase(bool isNight)
        {
            _item = _config.GetItem(isNight);

            if (_spriteRenderer != null)
            {
                _spriteRenderer.sprite = _item != null ? _item.Icon : null;
            }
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

        /// <summary>
        /// Deactivating also takes the collider out of detection until Respawn.
        /// </summary>
        public void HideForRespawn()
        {
            HideInteractionHintImmediate();
            gameObject.SetActive(false);
        }

        public void Respawn(bool isNight)
        {
            gameObject.SetActive(true);
            ApplyPhase(isNight);
        }

        public void Despawn()
        {
            Destroy(gameObject);
        }
    }
}
