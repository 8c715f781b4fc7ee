using System;
using Model;
using UnityEngine;

namespace View
{
    /// <summary>
    /// The heart enemies attack. It passes their hits on as an event and shows health, form and
    /// the armor and fence of each phase.
    /// </summary>
    public sealed class HeartView : MonoBehaviour, IEnemyAttackTarget
    {
        [Header("Health")]
        [SerializeField] private ValueBarView _healthBar;

        [Header("Attack")]
        [SerializeField, Min(0f)] private float _attackRadius = 1f;

        [Header("Form")]
        [SerializeField] private GameObject _lightHeart;
        [SerializeField] private GameObject _darkHeart;

        [Header("Protection")]
        [SerializeField] private GameObject _lightArmor;
        [SerializeField] private GameObject _darkArmor;
        [SerializeField] private GameObject _lightFence;
        [SerializeField] private GameObject _darkFence;

        public event Action<int> EnemyDamageReceived;

        public Vector3 Position => transform.position;

        /// <summary>
        /// Taken from the last rendered health; true until the first render.
        /// </summary>
        public bool IsAlive { get; private set; } = true;

        /// <summary>
        /// The point _attackRadius from the centre toward the attacker, on the horizontal plane.
        /// </summary>
        public Vector3 GetAttackPosition(Vector3 attackerPosition)
        {
            Vector3 toAttacker = attackerPosition - Position;
            toAttacker.y = 0f;

            if (toAttacker.sqrMagnitude <= 0.0001f)
                return Position;

            return Position + toAttacker.normalized * _attackRadius;
        }

        public void ReceiveEnemyDamage(int amount)
        {
            if (IsAlive)
                EnemyDamageReceived?.Invoke(amount);
        }

        public void RenderHealth(int current, int max)
        {
            IsAlive = current > 0;

            if (_healthBar != null)
                _healthBar.Render(current, max);
        }

        public void RenderForm(PlayerForm form)
        {
            SetActive(_lightHeart, form == PlayerForm.Light);
            SetActive(_darkHeart, form != PlayerForm.Light);
        }

        /// <summary>
        /// Combined shows the light and the dark object together.
        /// </summary>
        public void RenderProtection(HeartProtectionVisualState armorState, HeartProtectionVisualState fenceState)
        {
            SetActive(_lightArmor, HasLight(armorState));
            SetActive(_darkArmor, HasDark(armorState));
            SetActive(_lightFence, HasLight(fenceState));
            SetActive(_darkFence, HasDark(fenceState));
        }

        private static bool HasLight(HeartProtectionVisualState state)
        {
            return state == HeartProtectionVisualState.Light || state == HeartProtectionVisualState.Combined;
        }

        private static bool HasDark(HeartProtectionVisualState state)
        {
            return state == HeartProtectionVisualState.Dark || state == HeartProtectionVisualState.Combined;
        }

        private static void SetActive(GameObject target, bool isActive)
        {
            if (target != null)
                target.SetActive(isActive);
        }
    }
}
