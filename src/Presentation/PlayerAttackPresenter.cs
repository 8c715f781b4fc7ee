/*
 * Each frame, reads the attack button and, when the cooldown has run out and the selected quick
 * slot holds a weapon, plays the attack animation and a sound. It then collects colliders from the
 * view's overlap query along the facing direction and sends damage to each living combat target at
 * most once per swing. Weapons flagged to damage only the opposite form skip targets of the same
 * or another form. After every swing that found a weapon, hit or miss, the cooldown is set from
 * the weapon's interval divided by the attack-speed stat.
 */
using System.Collections.Generic;
using Domain;
using Model;
using UnityEngine;
using View;
using Zenject;

namespace Presentation
{
    public sealed class PlayerAttackPresenter : ITickable
    {
        private const float CharacterAttackVolume = 1.1f;

        private readonly IPlayerCombatInput _input;
        private readonly InventoryModel _inventory;
        private readonly QuickSlotSelectionModel _selection;
        private readonly PlayerFormModel _formModel;
        private readonly PlayerStatsModel _statsModel;
        private readonly PlayerFacingModel _facingModel;
        private readonly PlayerMeleeAttackView _attackView;
        private readonly ISoundService _soundService;

        private float _cooldownLeft;
        /// <summary>
        /// Buffer reused for every overlap query so that a swing does not need a new array; only
        /// the first resultCount entries are valid after each call.
        /// </summary>
        private readonly Collider[] _results = new Collider[32];
        /// <summary>
        /// Targets already damaged in the current swing; one target with several colliders is found
        /// once per collider, and this set keeps it to a single hit.
        /// </summary>
        private readonly HashSet<ICombatTarget> _hitTargets =
            new HashSet<ICombatTarget>();

        public PlayerAttackPresenter(
            IPlayerCombatInput input,
            InventoryModel inventory,
            QuickSlotSelectionModel selection,
            PlayerFormModel formModel,
            PlayerStatsModel statsModel,
            PlayerFacingModel facingModel,
            PlayerMeleeAttackView attackView,
            ISoundService soundService)
        {
            _input = input;
            _inventory = inventory;
            _selection = selection;
            _formModel = formModel;
            _statsModel = statsModel;
            _facingModel = facingModel;
            _attackView = attackView;
            _soundService = soundService;
        }

        public void Tick()
        {
            // The cooldown counts down every frame, even without input, so it runs out while the
            // player is idle; it may go below zero, which TryAttack treats as ready.
            if (_cooldownLeft > 0f)
            {
                _cooldownLeft -= Time.deltaTime;
            }

            if (!_input.AttackPressed)
            {
                return;
            }

            TryAttack();
        }

        private void TryAttack()
        {
            if (_cooldownLeft > 0f)
            {
                return;
            }

            if (!TryGetSelectedWeapon(out var weaponItem, out var weapon))
            {
                return;
            }

            _attackView.PlayAttackAnimation();

            var pitch = Random.Range(0.95f, 1.05f);
            _soundService.Play(SoundType.CharacterAttack, CharacterAttackVolume, pitch);

            // Entries past resultCount may still hold colliders from an earlier swing and are
            // never read.
            var resultCount = _attackView.Overlap(_facingModel.Direction, weapon, _results);
            _hitTargets.Clear();

            for (var i = 0; i < resultCount; i++)
            {
                var result = _results[i];

                if (result == null)
                {
                    continue;
                }

                // Searches the collider's object and its parents, so child colliders of one enemy
                // resolve to the same target.
                var target = result.GetComponentInParent<ICombatTarget>();

                if (target == null || !target.IsAlive)
                {
                    continue;
                }

                if (!CanWeaponDamageTarget(weaponItem, weapon, target))
                {
                    continue;
                }

                // HashSet.Add returns false for a target that was already hit in this swing.
                if (!_hitTargets.Add(target))
                {
                    continue;
                }

                var damage = new DamageData(
                    weapon.Damage,
                    _formModel.CurrentForm,
                    weaponItem);

                target.TakeDamage(damage);
            }

            // The multiplier is floored at 0.01 to avoid dividing by zero or a negative value, and
            // the result is floored at 0.05 seconds. For example, an interval of 0.6 with a
            // multiplier of 1.5 gives 0.4 seconds, while a multiplier of 0 gives 0.6 / 0.01 = 60
            // seconds.
            var attackSpeedMultiplier = _statsModel.AttackSpeedMultiplier;
            var cooldown = weapon.AttackInterval / Mathf.Max(attackSpeedMultiplier, 0.01f);

            _cooldownLeft = Mathf.Max(0.05f, cooldown);
        }

        /// <summary>
        /// Succeeds only when the selected slot is not empty and holds an item marked as a weapon
        /// that has a weapon definition; on failure both outputs stay null.
        /// </summary>
        private bool TryGetSelectedWeapon(out ItemDefinition weaponItem, out WeaponDefinition weapon)
        {
            weaponItem = null;
            weapon = null;

            var selectedIndex = _selection.SelectedIndex;
            var slot = _inventory.GetSlot(selectedIndex);

            if (slot.IsEmpty)
            {
                return false;
            }

            var item = slot.Item;

            if (item == null)
            {
                return false;
            }

            if (!item.IsWeapon)
            {
                return false;
            }

            if (item.WeaponDefinition == null)
            {
                return false;
            }

            weaponItem = item;
            weapon = item.WeaponDefinition;

            return true;
        }

        private bool CanWeaponDamageTarget(
            ItemDefinition weaponItem,
            WeaponDefinition weapon,
            ICombatTarget target)
        {
            if (weaponItem == null)
            {
                return false;
            }

            if (weapon == null)
            {
                return false;
            }

            // An unrestricted weapon can hit any living target. Otherwise a light-phase weapon
            // hits only dark-form targets, a dark-phase weapon hits only light-form targets, and
            // any other phase hits nothing.
            if (!weapon.DamageOnlyOppositeForm)
            {
                return true;
            }

            return weaponItem.Phase switch
            {
                ItemPhase.Light => target.Form == PlayerForm.Dark,
                ItemPhase.Dark => target.Form == PlayerForm.Light,
                _ => false
            };
        }
    }
}
