/*
 * Asset describing a weapon, with an upgrade level of 1 to 3, damage, the time between attacks, an
 * attack range, and a sprite and local transform values for showing it on the player. It also
 * stores a rule flag that limits damage to the opposite form. The inspector attributes set floors
 * of 0 for damage, 0.05 for the interval and 0.1 for the range.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(
        fileName = "WeaponDefinition",
        menuName = "Game/Combat/Weapon Definition")]
    public sealed class WeaponDefinition : ScriptableObject
    {
        [Header("Level")]
        [SerializeField, Range(1, 3)] private int _upgradeLevel = 1;

        [Header("Attack")]
        [SerializeField, Min(0f)] private float _damage = 10f;
        [SerializeField, Min(0.05f)] private float _attackInterval = 0.7f;

        [Header("AOE")]
        [SerializeField, Min(0.1f)] private float _attackRange = 1.5f;

        [Header("Visual")]
        [SerializeField] private Sprite _daggersSprite;
        /// <summary>
        /// Default offset places the weapon 1.35 units up along local Y.
        /// </summary>
        [SerializeField] private Vector3 _localPosition = new Vector3(0f, 1.35f, 0f);
        [SerializeField] private Vector3 _localScale = Vector3.one;
        /// <summary>
        /// Stored as a Vector3 and exposed unchanged, so how it becomes a rotation is left to the
        /// code that applies it.
        /// </summary>
        [SerializeField] private Vector3 _localRotation = Vector3.zero;

        [Header("Rules")]
        [SerializeField] private bool _damageOnlyOppositeForm = true;

        public bool DamageOnlyOppositeForm => _damageOnlyOppositeForm;
        public int UpgradeLevel => _upgradeLevel;
        public float Damage => _damage;
        public float AttackInterval => _attackInterval;
        public float AttackRange => _attackRange;
        public Sprite DaggersSprite => _daggersSprite;
        public Vector3 LocalPosition => _localPosition;
        public Vector3 LocalScale => _localScale;
        public Vector3 LocalRotation => _localRotation;
    }
}
