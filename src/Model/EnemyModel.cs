/*
 * Holds one enemy's combat stats, which Initialize copies from an EnemyConfig, plus an attack
 * cooldown that the caller drives. The caller runs TickCooldown each frame, checks CanAttack, and
 * then calls StartAttackCooldown after striking.
 */
using System;
using Domain;

namespace Model
{
    /// <summary>
    /// One enemy's stats and attack cooldown. A fresh enemy may attack at once.
    /// </summary>
    public sealed class EnemyModel
    {
        public PlayerForm Form { get; private set; }
        public float Health { get; private set; }
        public float MaxHealth { get; private set; }
        public float MoveSpeed { get; private set; }
        public int Damage { get; private set; }
        public float AttackRange { get; private set; }
        public bool IsAlive => Health > 0f;

        private float _attackInterval;
        private float _cooldownLeft;

        public void Initialize(PlayerForm form, EnemyConfig config)
        {
            Form = form;
            MaxHealth = config.MaxHealth;
            Health = MaxHealth;
            MoveSpeed = config.MoveSpeed;
            Damage = config.Damage;
            AttackRange = config.AttackRange;
            _attackInterval = config.AttackInterval;
            _cooldownLeft = 0f;
        }

        public void TakeDamage(float amount)
        {
            // Zero or negative amounts are ignored, so damage can never heal.
            if (amount <= 0f)
            {
                return;
            }

            // Health is clamped at 0, which is also where IsAlive turns false.
            Health = Math.Max(0f, Health - amount);
        }

        public void TickCooldown(float deltaTime)
        {
            // The cooldown counts down only while it is positive. The remainder may go below 0,
            // and CanAttack still treats that as ready.
            if (_cooldownLeft > 0f)
            {
                _cooldownLeft -= deltaTime;
            }
        }

        public bool CanAttack()
        {
            return _cooldownLeft <= 0f;
        }

        public void StartAttackCooldown()
        {
            _cooldownLeft = _attackInterval;
        }
    }
}
