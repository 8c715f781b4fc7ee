/*
 * Applies an item's configured effects to hunger, player stats and the heart. Effects are split by
 * type: ApplyUseEffects runs every effect except Eat, ApplyEatingEffects runs only Eat ones, and
 * both report through Apply whether any effect took hold.
 */
using Domain;
using Model;
using UnityEngine;

namespace Presentation
{
    public sealed class ItemEffectApplyService
    {
        private readonly PlayerHungerModel _hunger;
        private readonly PlayerStatsModel _stats;
        private readonly HeartModel _heart;

        public ItemEffectApplyService(
            PlayerHungerModel hunger,
            PlayerStatsModel stats,
            HeartModel heart)
        {
            _hunger = hunger;
            _stats = stats;
            _heart = heart;
        }

        /// <summary>
        /// Returns true if at least one non-Eat effect was applied; false for a null item or when
        /// none applied.
        /// </summary>
        public bool ApplyUseEffects(ItemDefinition item)
        {
            if (item == null)
                return false;

            var consumed = false;

            for (var i = 0; i < item.Effects.Count; i++)
            {
                var effect = item.Effects[i];

                if (effect.Type == ItemEffectType.Eat)
                    continue;

                // The loop carries on after a success, so every remaining effect is applied, not
                // just the first.
                if (Apply(effect, item.Phase))
                    consumed = true;
            }

            return consumed;
        }

        /// <summary>
        /// Counterpart of ApplyUseEffects that keeps only Eat-type effects and passes each to
        /// Apply.
        /// </summary>
        public bool ApplyEatingEffects(ItemDefinition item)
        {
            if (item == null)
                return false;

            var consumed = false;

            for (var i = 0; i < item.Effects.Count; i++)
            {
                var effect = item.Effects[i];

                if (effect.Type != ItemEffectType.Eat)
                    continue;

                if (Apply(effect, item.Phase))
                    consumed = true;
            }

            return consumed;
        }

        private bool Apply(ItemEffectConfig effect, ItemPhase itemPhase)
        {
            if (effect == null)
                return false;

            // Integer effects use the rounded value; Mathf.RoundToInt rounds halves to even, so
            // 2.5 becomes 2 and 3.5 becomes 4.
            var intValue = Mathf.RoundToInt(effect.Value);

            switch (effect.Type)
            {
                case ItemEffectType.RestoreHunger:
                    // Hunger and stat effects always count as applied and use the raw float value.
                    _hunger.RestoreActive(effect.Value);
                    return true;

                case ItemEffectType.IncreaseMoveSpeed:
                    // The value is a multiplier that lasts for DurationGameMinutes of game time.
                    _stats.AddTimedMultiplier(
                        PlayerStatModifierType.MoveSpeed,
                        effect.Value,
                        effect.DurationGameMinutes);
                    return true;

                case ItemEffectType.IncreaseAttackSpeed:
                    _stats.AddTimedMultiplier(
                        PlayerStatModifierType.AttackSpeed,
                        effect.Value,
                        effect.DurationGameMinutes);
                    return true;

                case ItemEffectType.RestoreHeartHealth:
                    _heart.Heal(intValue);
                    return true;

                case ItemEffectType.AddHeartArmor:
                    // Armor and fence report success from the heart model, which also receives the
                    // item's phase, so a refused addition does not count as applied.
                    return _heart.AddArmor(itemPhase, intValue);

                case ItemEffectType.AddHeartFence:
                    return _heart.AddFence(itemPhase, intValue);

                // Unknown effect types are not applied and do not consume the item.
                default:
                    return false;
            }
        }
    }
}
