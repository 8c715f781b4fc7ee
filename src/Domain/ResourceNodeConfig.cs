/*
 * Asset for a harvestable resource node. It holds a day item and an optional night item, a base
 * amount of at least one, a bonus amount with a chance between 0 and 1, and a cooldown of at least
 * 0.1 seconds. The Min and Range attributes enforce these limits only in the inspector.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(menuName = "Configs/Collect/Resource Node Config")]
    public sealed class ResourceNodeConfig : ScriptableObject
    {
        [Header("Items")]
        [SerializeField] private ItemDefinition _dayItem;
        [SerializeField] private ItemDefinition _nightItem;

        [Header("Amount")]
        [SerializeField, Min(1)] private int _baseAmount = 1;
        [SerializeField, Min(0)] private int _bonusAmount = 1;
        [SerializeField, Range(0f, 1f)] private float _bonusChance = 0.1f;

        [Header("Cooldown")]
        [SerializeField, Min(0.1f)] private float _cooldownSeconds = 20f;

        public int BaseAmount => _baseAmount;
        public int BonusAmount => _bonusAmount;
        public float BonusChance => _bonusChance;
        public float CooldownSeconds => _cooldownSeconds;

        /// <summary>
        /// When it is night and a night item is assigned, the night item is returned; in every
        /// other case, including night with no night item, the day item is returned.
        /// </summary>
        public ItemDefinition GetItem(bool isNight)
        {
            if (isNight && _nightItem != null)
            {
                return _nightItem;
            }
            return _dayItem;
        }
    }
}
