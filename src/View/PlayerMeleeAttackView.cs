/*
 * Handles the visual and physics side of a melee swing. It fires the Attack animator trigger and
 * collects the colliders inside a sphere whose radius is the weapon's AttackRange. The sphere is
 * centred at the origin transform (or this transform when none is set), raised by _verticalOffset.
 */
using UnityEngine;
using Domain;
namespace View
{
    public sealed class PlayerMeleeAttackView : MonoBehaviour
    {
        [Header("Animation")]
        [SerializeField] private Animator _animator;
        private static readonly int AttackId = Animator.StringToHash("Attack");
        [Header("Attack")]
        [SerializeField] private Transform _origin;
        [SerializeField] private LayerMask _targetMask;
        [Header("Sphere")]
        [SerializeField] private float _verticalOffset = 0.8f;
        [Header("Editor Preview")]
        [SerializeField, Min(0.1f)] private float _previewRadius = 1.6f;
        public void PlayAttackAnimation()
        {
            if (_animator == null)
                return;
            _animator.ResetTrigger(AttackId);
            _animator.SetTrigger(AttackId);
        }
        public int Overlap(Vector3 direction, WeaponDefinition weapon, Collider[] results)
        {
            if (weapon == null)
                return 0;
            var origin = _origin != null ? _origin : transform;
            var center = origin.position + Vector3.up * _verticalOffset;
            var radius = weapon.AttackRange;
            // Returns how many colliders were written into the caller's array. Hits beyond the
            // array's length are dropped, and trigger colliders are counted.
            return Physics.OverlapSphereNonAlloc(center, radius, results, _targetMask, QueryTriggerInteraction.Collide);
        }
    }
}
