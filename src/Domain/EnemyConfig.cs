/*
 * Asset with an enemy's tuning numbers: health, speed and damage, plus how often and from how far
 * it attacks. Min attributes hold each value above an inspector lower bound.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "EnemyConfig", menuName = "Game/Enemy/Enemy Config")]
    public sealed class EnemyConfig : ScriptableObject
    {
        [Header("Stats")]
        [SerializeField]
        [Min(1f)]
        private float _maxHealth = 20f;

        [SerializeField]
        [Min(0f)]
        private float _moveSpeed = 1.8f;

        [SerializeField]
        [Min(0)]
        private int _damage = 1;

        /// <summary>
        /// The minimums of 0.05 for the interval and 0.1 for the range keep both strictly positive,
        /// so neither can be set to zero in the inspector.
        /// </summary>
        [Header("Attack")]
        [SerializeField]
        [Min(0.05f)]
        private float _attackInterval = 1.2f;

        [SerializeField]
        [Min(0.1f)]
        private float _attackRange = 1.2f;

        public float MaxHealth => _maxHealth;
        public float MoveSpeed => _moveSpeed;
        public int Damage => _damage;
        public float AttackInterval => _attackInterval;
        public float AttackRange => _attackRange;
    }
}
