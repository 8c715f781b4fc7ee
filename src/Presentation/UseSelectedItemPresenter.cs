/*
 * On the eat press, decides how to use the item in the selected quick slot according to the
 * player's current form. Weapons are ignored. Items usable in any form are eaten if they are food
 * and used otherwise. Same-phase food is eaten, but a same-phase non-food item may be used only
 * when it places heart protection or heals the heart. An opposite-phase item can be eaten only
 * when it is not food. Each success removes one unit from the slot, and most refusals show a short
 * talk message.
 */
using Model;
using Domain;
using Zenject;

namespace Presentation
{
    public sealed class UseSelectedItemPresenter : ITickable
    {
        private const float EatVolume = 1.1f;
        private const float DrinkVolume = 1.15f;

        private readonly IPlayerInventoryInput _input;
        private readonly InventoryModel _inventory;
        private readonly QuickSlotSelectionModel _selection;
        private readonly PlayerFormModel _playerForm;
        private readonly ItemEffectApplyService _effectApplyService;
        private readonly MiniTalkService _miniTalk;
        private readonly ISoundService _soundService;
        private readonly HeartModel _heart;

        public UseSelectedItemPresenter(
            IPlayerInventoryInput input,
            InventoryModel inventory,
            QuickSlotSelectionModel selection,
            PlayerFormModel playerForm,
            ItemEffectApplyService effectApplyService,
            MiniTalkService miniTalk,
            ISoundService soundService,
            HeartModel heart)
        {
            _input = input;
            _inventory = inventory;
            _selection = selection;
            _playerForm = playerForm;
            _effectApplyService = effectApplyService;
            _miniTalk = miniTalk;
            _soundService = soundService;
            _heart = heart;
        }

        public void Tick()
        {
            if (!_input.EatPressed)
            {
                return;
            }

            TryUseSelectedItem();
        }

        private void TryUseSelectedItem()
        {
            var selectedIndex = _selection.SelectedIndex;
            var slot = _inventory.GetSlot(selectedIndex);

            if (slot.IsEmpty)
            {
                return;
            }

            var item = slot.Item;

            if (item == null)
            {
                return;
            }

            if (item.IsWeapon)
            {
                return;
            }

            // The any-form check comes first, so those items skip the phase rules entirely. An
            // item whose phase matches neither test, or any form other than Light or Dark, falls
            // through all three branches and nothing happens.
            if (item.CanUseInAnyForm)
            {
                UseAnyFormItem(item, selectedIndex);
                return;
            }

            if (IsSamePhaseAsCurrentForm(item.Phase))
            {
                UseSamePhaseItem(item, selectedIndex);
                return;
            }

            if (IsOppositePhaseToCurrentForm(item.Phase))
            {
                EatOppositePhaseNonFoodItem(item, selectedIndex);
            }
        }

        private void UseAnyFormItem(ItemDefinition item, int slotIndex)
        {
            if (item == null)
            {
                return;
            }

            // Effects are applied before the unit is removed, so an item whose effects fail stays
            // in the slot and no message is shown.
            if (item.IsFood)
            {
                if (!_effectApplyService.ApplyEatingEffects(item))
                {
                    return;
                }

                _inventory.TryRemoveFromSlot(slotIndex, 1);

                PlayConsumeSound(item);
                _miniTalk.Show(MiniTalkMessageType.AteItem);
                return;
            }

            if (!item.IsUsable)
            {
                return;
            }

            // Protection is checked against the heart before any effect runs, so an item that
            // cannot be placed is kept and CannotPlaceObject is shown instead.
            if (TryShowCannotPlaceProtection(item))
            {
                return;
            }

            if (!_effectApplyService.ApplyUseEffects(item))
            {
                return;
            }

            _inventory.TryRemoveFromSlot(slotIndex, 1);

            PlayUseSound(item);
        }

        /// <summary>
        /// Same-phase food behaves as it does in UseAnyFormItem. A non-food item, usable or not, is
        /// allowed only when it places heart protection or restores heart health; every other one
        /// shows the wrong-phase food message.
        /// </summary>
        private void UseSamePhaseItem(ItemDefinition item, int slotIndex)
        {
            if (item == null)
            {
                return;
            }

            if (item.IsFood)
            {
                if (!_effectApplyService.ApplyEatingEffects(item))
                {
                    return;
                }

                _inventory.TryRemoveFromSlot(slotIndex, 1);

                PlayConsumeSound(item);
                _miniTalk.Show(MiniTalkMessageType.AteItem);
                return;
            }

            if (!item.IsUsable)
            {
                _miniTalk.Show(MiniTalkMessageType.CannotEatWrongPhaseFood);
                return;
            }

            var isProtectionPlacement = IsProtectionPlacementItem(item);
            var isHealPotion = IsHeartHealPotion(item);

            // A same-phase item that is usable but neither protection nor healing is refused with
            // the same message as an unusable one.
            if (!isProtectionPlacement && !isHealPotion)
            {
                _miniTalk.Show(MiniTalkMessageType.CannotEatWrongPhaseFood);
                return;
            }

            if (TryShowCannotPlaceProtection(item))
            {
                return;
            }

            if (!_effectApplyService.ApplyUseEffects(item))
            {
                return;
            }

            _inventory.TryRemoveFromSlot(slotIndex, 1);

            PlayUseSound(item);
        }

        /// <summary>
        /// Opposite-phase items: food is refused, while non-food items go through the eating
        /// effects; if those fail, the wrong-phase item message is shown and the item stays in the
        /// slot.
        /// </summary>
        private void EatOppositePhaseNonFoodItem(ItemDefinition item, int slotIndex)
        {
            if (item == null)
            {
                return;
            }

            if (item.IsFood)
            {
                _miniTalk.Show(MiniTalkMessageType.CannotEatWrongPhaseFood);
                return;
            }

            if (!_effectApplyService.ApplyEatingEffects(item))
            {
                _miniTalk.Show(MiniTalkMessageType.CannotUseWrongPhaseItem);
                return;
            }

            _inventory.TryRemoveFromSlot(slotIndex, 1);

            PlayConsumeSound(item);
            _miniTalk.Show(MiniTalkMessageType.AteItem);
        }

        /// <summary>
        /// Plays the drink sound for items marked Drink and the eat sound for every other consume
        /// type.
        /// </summary>
        private void PlayConsumeSound(ItemDefinition item)
        {
            if (item == null)
            {
                return;
            }

            if (item.ConsumeSoundType == ItemConsumeSoundType.Drink)
            {
                _soundService.Play(SoundType.Drink, DrinkVolume);
                return;
            }

            _soundService.Play(SoundType.Eat, EatVolume);
        }

        /// <summary>
        /// Forms other than Light and Dark match no phase, so this check and the opposite-phase
        /// check both return false for them.
        /// </summary>
        private bool IsSamePhaseAsCurrentForm(ItemPhase itemPhase)
        {
            return _playerForm.CurrentForm switch
            {
                PlayerForm.Light => itemPhase == ItemPhase.Light,
                PlayerForm.Dark => itemPhase == ItemPhase.Dark,
                _ => false
            };
        }

        private bool IsOppositePhaseToCurrentForm(ItemPhase itemPhase)
        {
            return _playerForm.CurrentForm switch
            {
                PlayerForm.Light => itemPhase == ItemPhase.Dark,
                PlayerForm.Dark => itemPhase == ItemPhase.Light,
                _ => false
            };
        }

        /// <summary>
        /// Returns true, after showing CannotPlaceObject, at the first fence or armor effect the
        /// heart refuses for the item's phase. Null effects are skipped, and an item without
        /// effects returns false, which lets the use go ahead.
        /// </summary>
        private bool TryShowCannotPlaceProtection(ItemDefinition item)
        {
            if (item == null || item.Effects == null)
            {
                return false;
            }

            for (var i = 0; i < item.Effects.Count; i++)
            {
                var effect = item.Effects[i];

                if (effect == null)
                {
                    continue;
                }

                if (effect.Type == ItemEffectType.AddHeartFence &&
                    !_heart.CanAddFence(item.Phase))
                {
                    _miniTalk.Show(MiniTalkMessageType.CannotPlaceObject);
                    return true;
                }

                if (effect.Type == ItemEffectType.AddHeartArmor &&
                    !_heart.CanAddArmor(item.Phase))
                {
                    _miniTalk.Show(MiniTalkMessageType.CannotPlaceObject);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when any effect adds heart armor or a heart fence; such items are treated as
        /// placements, not consumption.
        /// </summary>
        private bool IsProtectionPlacementItem(ItemDefinition item)
        {
            if (item == null || item.Effects == null)
            {
                return false;
            }

            for (var i = 0; i < item.Effects.Count; i++)
            {
                var effect = item.Effects[i];

                if (effect == null)
                {
                    continue;
                }

                if (effect.Type == ItemEffectType.AddHeartArmor)
                {
                    return true;
                }

                if (effect.Type == ItemEffectType.AddHeartFence)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Protection placements play no sound here; every other used item gets the consume sound.
        /// </summary>
        private void PlayUseSound(ItemDefinition item)
        {
            if (item == null)
            {
                return;
            }

            if (IsProtectionPlacementItem(item))
            {
                return;
            }

            PlayConsumeSound(item);
        }

        /// <summary>
        /// True when any effect restores heart health; together with IsProtectionPlacementItem, it
        /// decides which same-phase non-food items may be used.
        /// </summary>
        private bool IsHeartHealPotion(ItemDefinition item)
        {
            if (item == null || item.Effects == null)
            {
                return false;
            }

            for (var i = 0; i < item.Effects.Count; i++)
            {
                var effect = item.Effects[i];

                if (effect == null)
                {
                    continue;
                }

                if (effect.Type == ItemEffectType.RestoreHeartHealth)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
