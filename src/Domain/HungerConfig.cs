/*
 * Asset tuning hunger for one player form: the value range and start value, how much hunger drops
 * per game minute, two threshold percentages, and the movement speed to use at each hunger level.
 * The inspector attributes keep every value non-negative and the maximum at one or more.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "HungerConfig", menuName = "Game/Player/Hunger Config")]
    public sealed class HungerConfig : ScriptableObject
    {
        [Header("Value")]
        [SerializeField, Min(1f)] private float _maxValue = 100f;
        [SerializeField, Min(0f)] private float _startValue = 100f;

        [Header("Decrease")]
        [SerializeField, Min(0f)] private float _decreasePerGameMinute = 0.08f;

        [Header("Thresholds")]
        [SerializeField, Range(0f, 100f)] private float _normalThresholdPercent = 70f;
        [SerializeField, Range(0f, 100f)] private float _hungryThresholdPercent = 40f;

        [Header("Movement Speed")]
        [SerializeField, Min(0f)] private float _normalSpeed = 4f;
        [SerializeField, Min(0f)] private float _hungrySpeed = 3f;
        [SerializeField, Min(0f)] private float _starvingSpeed = 2f;

        public float MaxValue => _maxValue;
        /// <summary>
        /// Clamped on read, so a start of 120 with a max of 100 returns 100, and a later drop in
        /// max also lowers the start.
        /// </summary>
        public float StartValue => Mathf.Clamp(_startValue, 0f, _maxValue);
        public float DecreasePerGameMinute => _decreasePerGameMinute;

        public float NormalThresholdPercent => _normalThresholdPercent;
        public float HungryThresholdPercent => _hungryThresholdPercent;

        public float NormalSpeed => _normalSpeed;
        public float HungrySpeed => _hungrySpeed;
        public float StarvingSpeed => _starvingSpeed;
    }
}
