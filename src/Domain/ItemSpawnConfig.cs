/*
 * Asset describing what a world spawn point produces: an item with an optional night variant, a
 * stack amount of one or more, and whether it comes back after pickup and how long that takes.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(menuName = "Configs/Items/Item Spawn Config")]
    public sealed class ItemSpawnConfig : ScriptableObject
    {
        [Header("Items")]
        [SerializeField] private ItemDefinition _item;
        [SerializeField] private ItemDefinition _nightItem;

        [Header("Amount")]
        [SerializeField, Min(1)] private int _amount = 1;

        [Header("Respawn")]
        [SerializeField] private bool _respawnAfterPickup = true;
        [SerializeField, Min(0.1f)] private float _respawnSeconds = 20f;

        public ItemDefinition Item => _item;
        public ItemDefinition NightItem => _nightItem;
        public int Amount => _amount;

        public bool RespawnAfterPickup => _respawnAfterPickup;
        public float RespawnSeconds => _respawnSeconds;

        /// <summary>
        /// Uses the night item only when it is night and a night item is assigned; otherwise it
        /// returns the day item, so isNight true with no night item still yields _item.
        /// </summary>
        public ItemDefinition GetItem(bool isNight)
        {
            if (isNight && _nightItem != null)
            {
                return _nightItem;
            }
            return _item;
        }
    }
}
