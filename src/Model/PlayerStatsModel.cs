/*
 * Holds timed stat modifiers, counted down in game minutes, and combines them into move and attack
 * speed multipliers. Callers add modifiers and must drive expiry through TickGameMinutes. Changed
 * fires when a modifier is added or when any expire, not on each countdown.
 */
using System;
using System.Collections.Generic;

namespace Model
{
    public sealed class PlayerStatsModel
    {
        public event Action Changed;

        public float MoveSpeedMultiplier => GetMultiplier(PlayerStatModifierType.MoveSpeed);
        public float AttackSpeedMultiplier => GetMultiplier(PlayerStatModifierType.AttackSpeed);

        private readonly List<TimedModifier> _modifiers = new();

        public float GetMoveSpeed(float baseSpeed)
        {
            return baseSpeed * MoveSpeedMultiplier;
        }

        public float GetAttackSpeed(float baseAttackSpeed)
        {
            return baseAttackSpeed * AttackSpeedMultiplier;
        }

        /// <summary>
        /// Non-positive multipliers or durations are dropped silently without raising Changed.
        /// </summary>
        public void AddTimedMultiplier(PlayerStatModifierType type, float multiplier, int durationGameMinutes)
        {
            if (multiplier <= 0f)
            {
                return;
            }

            if (durationGameMinutes <= 0)
            {
                return;
            }

            _modifiers.Add(new TimedModifier(type, multiplier, durationGameMinutes));
            Changed?.Invoke();
        }

        public void TickGameMinutes(int minutes)
        {
            if (minutes <= 0)
            {
                return;
            }

            var changed = false;
            // Iterates backwards so that RemoveAt does not shift entries that have not yet been
            // visited.
            for (var index = _modifiers.Count - 1; index >= 0; index--)
            {
                var modifier = _modifiers[index];
                // TimedModifier is a class, so this decrement updates the stored entry; a modifier
                // added with 3 minutes survives a tick of 2 and is removed on a following tick of
                // 1.
                modifier.MinutesLeft -= minutes;
                if (modifier.MinutesLeft > 0)
                {
                    continue;
                }

                _modifiers.RemoveAt(index);
                changed = true;
            }

            if (changed)
            {
                Changed?.Invoke();
            }
        }

        private float GetMultiplier(PlayerStatModifierType type)
        {
            // Modifiers of one type stack by product, starting from 1 so that no modifiers means
            // no change; 1.5 and 0.8 together give 1.2.
            var multiplier = 1f;
            for (var index = 0; index < _modifiers.Count; index++)
            {
                var modifier = _modifiers[index];
                if (modifier.Type != type)
                {
                    continue;
                }

                multiplier *= modifier.Multiplier;
            }

            return multiplier;
        }

        private sealed class TimedModifier
        {
            public PlayerStatModifierType Type { get; }
            public float Multiplier { get; }
            public int MinutesLeft { get; set; }

            public TimedModifier(PlayerStatModifierType type, float multiplier, int minutesLeft)
            {
                Type = type;
                Multiplier = multiplier;
                MinutesLeft = minutesLeft;
            }
        }
    }
}
