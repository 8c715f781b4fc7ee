using System;
using System.Collections.Generic;
using Domain;

namespace Model
{
    /// <summary>
    /// Keeps one hunger value per form, each starting at its config's StartValue. Only the active
    /// form's value drains, is restored and is reported.
    /// </summary>
    public sealed class PlayerHungerModel
    {
        /// <summary>
        /// Form, value, max value, percent 0-100 and stage of the active form.
        /// </summary>
        public event Action<PlayerForm, float, float, float, HungerStage> ActiveHungerChanged;

        public float CurrentMoveSpeed => Stage switch
        {
            HungerStage.Normal => ActiveConfig.NormalSpeed,
            HungerStage.Hungry => ActiveConfig.HungrySpeed,
            _ => ActiveConfig.StarvingSpeed,
        };

        private readonly PlayerHungerConfig _config;
        private readonly Dictionary<PlayerForm, float> _values = new();
        private PlayerForm _activeForm;

        private HungerConfig ActiveConfig => _config.GetConfig(_activeForm);
        private float Percent => ActiveValue / ActiveConfig.MaxValue * 100f;

        private HungerStage Stage => Percent >= ActiveConfig.NormalThresholdPercent ? HungerStage.Normal
            : Percent >= ActiveConfig.HungryThresholdPercent ? HungerStage.Hungry
            : HungerStage.Starving;

        /// <summary>
        /// A form's value is taken from its StartValue until it first changes.
        /// </summary>
        private float ActiveValue
        {
            get => _values.TryGetValue(_activeForm, out var value) ? value : ActiveConfig.StartValue;
            set => _values[_activeForm] = value;
        }

        public PlayerHungerModel(PlayerConfig config)
        {
            _config = config.HungerConfig;
        }

        public void SetActiveForm(PlayerForm form)
        {
            if (_activeForm == form)
            {
                return;
            }

            _activeForm = form;
            NotifyActiveChanged();
        }

        public void NotifyActiveChanged()
        {
            ActiveHungerChanged?.Invoke(_activeForm, ActiveValue, ActiveConfig.MaxValue, Percent, Stage);
        }

        public void DecreaseActiveByGameMinutes(int minutes)
        {
            if (minutes <= 0)
            {
                return;
            }

            SetActiveValue(Math.Max(0f, ActiveValue - ActiveConfig.DecreasePerGameMinute * minutes));
        }

        public void RestoreActive(float amount)
        {
            if (amount <= 0f)
            {
                return;
            }

            SetActiveValue(Math.Min(ActiveConfig.MaxValue, ActiveValue + amount));
        }

        private void SetActiveValue(float value)
        {
            // An unchanged value, such as draining at 0, raises no event.
            if (value == ActiveValue)
            {
                return;
            }

            ActiveValue = value;
            NotifyActiveChanged();
        }
    }
}
