/*
 * Asset that pairs a hunger config with each player form and picks one by form.
 */
using Model;
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(
        fileName = "PlayerHungerConfig",
        menuName = "Game/Player/Player Hunger Config")]
    public sealed class PlayerHungerConfig : ScriptableObject
    {
        [SerializeField] private HungerConfig _lightHungerConfig;
        [SerializeField] private HungerConfig _darkHungerConfig;

        public HungerConfig LightHungerConfig => _lightHungerConfig;
        public HungerConfig DarkHungerConfig => _darkHungerConfig;

        public HungerConfig GetConfig(PlayerForm form)
        {
            // Only PlayerForm.Light maps to the light config, and every other form value falls
            // through to the dark config.
            return form switch
            {
                PlayerForm.Light => _lightHungerConfig,
                _ => _darkHungerConfig
            };
        }
    }
}
