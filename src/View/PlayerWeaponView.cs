/*
 * Shows the equipped weapon's daggers sprite. The renderer is hidden and its sprite cleared when
 * the item is null, is not a weapon, lacks a weapon definition or has no sprite. Awake falls back
 * to this object's SpriteRenderer and starts hidden.
 */
using Domain;
using UnityEngine;
namespace View
{
    public sealed class PlayerWeaponView : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer _daggersRenderer;
        private void Awake()
        {
            if (_daggersRenderer == null)
                _daggersRenderer = GetComponent<SpriteRenderer>();
            Hide();
        }
        public void Render(ItemDefinition weaponItem)
        {
            if (_daggersRenderer == null)
                return;
            if (weaponItem == null || !weaponItem.IsWeapon)
            {
                Hide();
                return;
            }
            var weapon = weaponItem.WeaponDefinition;
            if (weapon == null || weapon.DaggersSprite == null)
            {
                Hide();
                return;
            }
            // The sprite is assigned before the renderer is enabled, so the renderer never shows
            // with an old sprite.
            _daggersRenderer.sprite = weapon.DaggersSprite;
            _daggersRenderer.enabled = true;
        }
        public void Hide()
        {
            if (_daggersRenderer == null)
                return;
            _daggersRenderer.enabled = false;
            // The sprite is cleared as well as the renderer disabled, so nothing from the previous
            // weapon remains.
            _daggersRenderer.sprite = null;
        }
    }
}
