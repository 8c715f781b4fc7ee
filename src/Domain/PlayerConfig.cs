/*
 * Asset holding the player's movement dead zone, the form used in day and in night, and a
 * reference to the per-form hunger settings.
 */
using Model;
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "PlayerConfig", menuName = "Game/Player/Player Config")]
    public sealed class PlayerConfig : ScriptableObject
    {
        [Header("Movement")]
        [SerializeField, Min(0f)] private float _deadZone = 0.1f;

        [Header("Forms")]
        [SerializeField] private PlayerForm _dayForm;
        /// <summary>
        /// Night defaults to Dark, while the day form starts at the enum's zero value until it is
        /// set in the inspector.
        /// </summary>
        [SerializeField] private PlayerForm _nightForm = PlayerForm.Dark;

        [Header("Hunger")]
        [SerializeField] private PlayerHungerConfig _hungerConfig;

        public float DeadZone => _deadZone;
        public PlayerForm DayForm => _dayForm;
        public PlayerForm NightForm => _nightForm;
        public PlayerHungerConfig HungerConfig => _hungerConfig; 
    }
}
