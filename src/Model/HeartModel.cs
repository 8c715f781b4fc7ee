using System;
using Domain;

namespace Model
{
    /// <summary>
    /// Heart health with one armor and one fence per item phase. Damage is taken by fences first,
    /// then armor, then health; a protection with no points left comes off.
    /// </summary>
    public sealed class HeartModel
    {
        public event Action<int, int> HealthChanged;
        public event Action<HeartProtectionVisualState, HeartProtectionVisualState> ProtectionChanged;
        /// <summary>
        /// Fires once: a heart at 0 health takes no more damage or healing.
        /// </summary>
        public event Action Destroyed;

        private readonly int _maxHealth;
        private int _health;
        // Points per ItemPhase, indexed by its integer value; 0 means that protection is off.
        private readonly int[] _armorPoints = new int[2];
        private readonly int[] _fencePoints = new int[2];

        public HeartModel(HeartConfig config)
        {
            _maxHealth = config.BaseMaxHealth;
            _health = _maxHealth;
        }

        public void Damage(int amount)
        {
            if (amount <= 0 || _health <= 0)
            {
                return;
            }

            var armorState = GetState(_armorPoints);
            var fenceState = GetState(_fencePoints);
            var left = Absorb(_fencePoints, amount);
            left = Absorb(_armorPoints, left);
            var previousHealth = _health;
            _health = Math.Max(0, _health - left);

            if (armorState != GetState(_armorPoints) || fenceState != GetState(_fencePoints))
            {
                NotifyProtection();
            }

            if (_health == previousHealth)
            {
                return;
            }

            HealthChanged?.Invoke(_health, _maxHealth);
            if (_health == 0)
            {
                Destroyed?.Invoke();
            }
        }

        public void Heal(int amount)
        {
            if (amount <= 0 || _health <= 0 || _health >= _maxHealth)
            {
                return;
            }

            _health = Math.Min(_maxHealth, _health + amount);
            HealthChanged?.Invoke(_health, _maxHealth);
        }

        public bool CanAddArmor(ItemPhase phase)
        {
            return _armorPoints[(int)phase] <= 0;
        }

        public bool CanAddFence(ItemPhase phase)
        {
            return _fencePoints[(int)phase] <= 0;
        }

        /// <summary>
        /// Refused while that phase's armor is still on, or for no points.
        /// </summary>
        public bool AddArmor(ItemPhase phase, int points)
        {
            return Add(_armorPoints, CanAddArmor(phase), phase, points);
        }

        public bool AddFence(ItemPhase phase, int points)
        {
            return Add(_fencePoints, CanAddFence(phase), phase, points);
        }

        public void NotifyAll()
        {
            HealthChanged?.Invoke(_health, _maxHealth);
            NotifyProtection();
        }

        private bool Add(int[] protection, bool canAdd, ItemPhase phase, int points)
        {
            if (!canAdd || points <= 0)
            {
                return false;
            }

            protection[(int)phase] = points;
            NotifyProtection();
            return true;
        }

        private void NotifyProtection()
        {
            ProtectionChanged?.Invoke(GetState(_armorPoints), GetState(_fencePoints));
        }

        /// <summary>
        /// Light before Dark; returns the damage that got through.
        /// </summary>
        private static int Absorb(int[] protection, int damage)
        {
            for (var phase = 0; phase < protection.Length; phase++)
            {
                var absorbed = Math.Min(damage, protection[phase]);
                protection[phase] -= absorbed;
                damage -= absorbed;
            }

            return damage;
        }

        private static HeartProtectionVisualState GetState(int[] protection)
        {
            var light = protection[(int)ItemPhase.Light] > 0;
            var dark = protection[(int)ItemPhase.Dark] > 0;
            if (light && dark)
            {
                return HeartProtectionVisualState.Combined;
            }

            return light ? HeartProtectionVisualState.Light
                : dark ? HeartProtectionVisualState.Dark
                : HeartProtectionVisualState.None;
        }
    }
}
