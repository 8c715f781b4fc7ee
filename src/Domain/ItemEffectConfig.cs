/*
 * Serializable effect entry for an item. It holds the effect type, a numeric value and a duration
 * in game minutes that Min keeps non-negative.
 */
using System;
using UnityEngine;

namespace Domain
{
    [Serializable]
    public sealed class ItemEffectConfig
    {
        [SerializeField]
        private ItemEffectType _type;

        [Header("Value")]
        [SerializeField]
        private float _value;

        [Header("Duration")]
        [SerializeField]
        [Min(0)]
        private int _durationGameMinutes;

        public ItemEffectType Type => _type;
        public float Value => _value;
        public int DurationGameMinutes => _durationGameMinutes;
    }
}
