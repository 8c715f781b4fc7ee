/*
 * Inspector-editable asset for the game clock: CreateSettings packs the day length, start day and
 * hour, phase length and start phase into a GameTimeSettings, while the unscaled-time flag and
 * light rotation axis are read straight from their properties.
 */
using Model;
using UnityEngine;

namespace Config
{
    [CreateAssetMenu(fileName = "DayNightCycleConfig", menuName = "Game/Time/Day Night Cycle Config")]
    public sealed class DayNightCycleConfig : ScriptableObject
    {
        [Header("Time")]
        [SerializeField, Min(1f)] private float _realSecondsPerGameDay = 600f;
        [SerializeField, Min(1)] private int _startDay = 1;
        /// <summary>
        /// Both ends of the range are allowed, so 0 and 24 can be set.
        /// </summary>
        [SerializeField, Range(0f, 24f)] private float _startHour = 6f;

        /// <summary>
        /// The Min attribute keeps the phase length at 0.1 hours or more when it is edited in the
        /// inspector.
        /// </summary>
        [Header("Phases")]
        [SerializeField, Min(0.1f)] private float _phaseDurationHours = 12f;
        [SerializeField] private DayPhase _startPhase = DayPhase.Day;

        [Header("Update")]
        [SerializeField] private bool _useUnscaledTime;

        [Header("Lighting")]
        [SerializeField] private DirectionalLightRotationAxis _lightRotationAxis = DirectionalLightRotationAxis.X;

        public bool UseUnscaledTime => _useUnscaledTime;
        public DirectionalLightRotationAxis LightRotationAxis => _lightRotationAxis;

        /// <summary>
        /// A new settings object on every call; GameTimeSettings rejects a day or phase length of 0.
        /// </summary>
        public GameTimeSettings CreateSettings()
        {
            return new GameTimeSettings(
                _realSecondsPerGameDay, _startDay, _startHour, _phaseDurationHours, _startPhase);
        }
    }
}
