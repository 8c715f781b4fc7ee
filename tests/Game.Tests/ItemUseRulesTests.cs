/*
 * Checks UseSelectedItemPresenter's rules for eating and using the item in quick slot 0 against
 * the player's form. Each test object wires a fresh host, enabled input, hunger at 50 for both
 * forms, stats, a heart and an ItemEffectApplyService. Use then sets the form, stocks the slot and
 * presses F for one Tick. The tests read what is left, hunger, move speed, the heart and the mini
 * talk text.
 */
using System.Collections.Generic;
using Domain;
using Model;
using Presentation;
using TMPro;
using UnityEngine;
using Xunit;
using static Game.Tests.TestData;

namespace Game.Tests
{
    public sealed class ItemUseRulesTests
    {
        private readonly InventoryModel _inventory = new(25, 12);
        private readonly PlayerFormModel _form = new();
        private readonly PlayerHungerModel _hunger = new(Player(Hunger(50f), Hunger(50f)));
        private readonly PlayerStatsModel _stats = new();
        private readonly HeartModel _heart = new(Asset<HeartConfig>());
        private readonly UseSelectedItemPresenter _presenter;
        private readonly InputSystemPlayerInput _input = new();
        private readonly TMP_Text _talk;
        /// <summary>
        /// Holds the last reported active hunger; 50 matches both forms' start until an eat changes
        /// it.
        /// </summary>
        private float _hungerValue = 50f;

        public ItemUseRulesTests()
        {
            Host.Reset();
            _input.Enable();
            _hunger.ActiveHungerChanged += (form, value, max, percent, stage) => _hungerValue = value;
            _presenter = new UseSelectedItemPresenter(_input, _inventory, new QuickSlotSelectionModel(), _form,
                new ItemEffectApplyService(_hunger, _stats, _heart), MiniTalk(out _talk), SilentSound(), _heart);
        }

        /// <summary>Puts the item in the selected quick slot 0 and presses the eat key (F) once.</summary>
        private int Use(ItemDefinition item, PlayerForm form)
        {
            _form.SetForm(form);
            _hunger.SetActiveForm(form);
            // Only an empty slot is restocked with 2, so a second Use of the same item works with
            // what the first one left.
            if (_inventory.GetSlot(0).IsEmpty) _inventory.TryAdd(item, 2);
            Host.SetButton("f", true);
            Host.Frame();
            Host.SetButton("f", false);
            _presenter.Tick();
            // A result of 2 means the item was kept; 1 means one was consumed.
            return _inventory.GetAmount(item);
        }

        private static ItemEffectConfig Eat(float value) => Effect(ItemEffectType.Eat, value);

        [Fact]
        public void FoodOfTheOppositePhase_IsRefused()
        {
            var berry = Item(ItemPhase.Light, food: true, effects: Eat(20f));

            Assert.Equal(2, Use(berry, PlayerForm.Dark));
            Assert.Equal(50f, _hungerValue);
            Assert.Equal("CannotEatWrongPhaseFood", _talk.text);
        }

        [Fact]
        public void ANonFoodOfTheOppositePhase_IsEatenForItsEatEffectsOnly()
        {
            // Dark potion in Light form: one is eaten, hunger goes 50 + 10 = 60, and the speed
            // effect is skipped, so the multiplier stays 1.
            var potion = Item(ItemPhase.Dark, usable: true, effects: new[] { Eat(10f), Effect(ItemEffectType.IncreaseMoveSpeed, 2f, 30) });

            Assert.Equal(1, Use(potion, PlayerForm.Light));
            Assert.Equal(60f, _hungerValue);
            Assert.Equal(1f, _stats.MoveSpeedMultiplier);
            Assert.Equal("AteItem", _talk.text);
        }

        [Fact]
        public void ANonFoodOfTheOppositePhaseWithNothingToEat_IsKept()
        {
            var stone = Item(ItemPhase.Dark);

            Assert.Equal(2, Use(stone, PlayerForm.Light));
            Assert.Equal("CannotUseWrongPhaseItem", _talk.text);
        }

        [Fact]
        public void AWeapon_IsNeverEatenOrUsed_EvenMarkedAsAnyFormFood()
        {
            var sword = Item(ItemPhase.Light, food: true, usable: true, effects: Eat(20f))
                .With("_weaponDefinition", Asset<WeaponDefinition>()).With("_canUseInAnyForm", true);

            // Null text means no message was shown at all, unlike the refusals.
            Assert.Equal(2, Use(sword, PlayerForm.Light));
            Assert.Equal(50f, _hungerValue);
            Assert.Null(_talk.text);
        }

        [Fact]
        public void ProtectionOfTheFormsPhase_IsPlacedOnce_ThenKeptWhileThatProtectionIsOn()
        {
            var armor = Item(ItemPhase.Light, usable: true, effects: Effect(ItemEffectType.AddHeartArmor, 3f));

            Assert.Equal(1, Use(armor, PlayerForm.Light));
            Assert.False(_heart.CanAddArmor(ItemPhase.Light));
            Assert.Null(_talk.text);

            // The slot still holds the 1 left, and with Light armor on, the second use is refused
            // and the item stays.
            Assert.Equal(1, Use(armor, PlayerForm.Light));
            Assert.Equal("CannotPlaceObject", _talk.text);
        }

        [Fact]
        public void AUsableOfTheFormsPhaseThatIsNeitherProtectionNorHealing_IsKept()
        {
            var potion = Item(ItemPhase.Light, usable: true, effects: Effect(ItemEffectType.IncreaseMoveSpeed, 2f, 30));

            // Same phase but no protection or healing effect: the item is kept and the wrong-phase
            // food message is shown.
            Assert.Equal(2, Use(potion, PlayerForm.Light));
            Assert.Equal(1f, _stats.MoveSpeedMultiplier);
            Assert.Equal("CannotEatWrongPhaseFood", _talk.text);
        }

        [Fact]
        public void AnAnyFormUsable_SkipsThePhaseCheck_AndAppliesItsUseEffectsOnly()
        {
            var potion = Item(ItemPhase.Light, usable: true, effects: new[] { Effect(ItemEffectType.IncreaseMoveSpeed, 2f, 30), Eat(10f) })
                .With("_canUseInAnyForm", true);

            // In Dark form the Light potion is used: speed doubles to 2 while its Eat effect
            // leaves hunger at 50.
            Assert.Equal(1, Use(potion, PlayerForm.Dark));
            Assert.Equal(2f, _stats.MoveSpeedMultiplier);
            Assert.Equal(50f, _hungerValue);
        }
    }
}
