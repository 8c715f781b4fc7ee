/*
 * Shows one enemy: positions its kinematic body, flips its sprite root toward movement, swaps
 * visuals for the model's form, drives animator flags and a health bar, and forwards damage to an
 * EnemyModel. Initialize must run before the enemy can move or take damage, because IsAlive
 * depends on the model it sets. Movement is checked with a box cast against _solidMask, and a
 * blocked step is dropped entirely. Death raises Died, while Despawn clears the model without
 * raising it; both deactivate the GameObject.
 */
using System;
using Model;
using UnityEngine;
using Zenject;

namespace View
{
    public sealed class EnemyView : MonoBehaviour, ICombatTarget
    {
        [Header("Physics")]
        [SerializeField] private Rigidbody _rigidbody;
        [SerializeField] private Collider _collider;

        [Header("Visual")]
        [SerializeField] private Transform _visualRoot;
        [SerializeField] private Animator _animator;

        [Header("Animator Controllers")]
        [SerializeField] private RuntimeAnimatorController _lightAnimatorController;
        [SerializeField] private RuntimeAnimatorController _darkAnimatorController;

        [Header("Weapon")]
        [SerializeField] private SpriteRenderer _spriteRendererWeapon;
        [SerializeField] private Sprite _lightWeapon;
        [SerializeField] private Sprite _nightWeapon;

        [Header("Eye")]
        [SerializeField] private GameObject _lightEae;
        [SerializeField] private GameObject _nightEae;

        [Header("Health Bar")]
        [SerializeField] private ValueBarView _healthBarView;

        [Header("Collision")]
        [SerializeField] private LayerMask _solidMask;
        /// <summary>
        /// Gap used by the box cast; the box shrinks by this much and the cast reaches this much
        /// further.
        /// </summary>
        [SerializeField, Min(0f)] private float _skinWidth = 0.03f;
        
        [Inject] private ISoundService _soundService;

        private EnemyModel _model;

        private Vector3 _initialVisualScale;

        /// <summary>
        /// Hashed once so each animator call avoids a string lookup.
        /// </summary>
        private static readonly int IsMovingId = Animator.StringToHash("IsMoving");
        private static readonly int AttackId = Animator.StringToHash("Attack");
        
        public event Action<EnemyView> Died;

        public Vector3 Position => transform.position;

        /// <summary>
        /// With no model the enemy reports the Dark form.
        /// </summary>
        public PlayerForm Form => _model != null
            ? _model.Form
            : PlayerForm.Dark;

        public bool IsAlive => _model != null && _model.IsAlive;

        private void Awake()
        {
            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }

            if (_collider == null)
            {
                _collider = GetComponent<Collider>();
            }

            if (_visualRoot != null)
            {
                _initialVisualScale = _visualRoot.localScale;
            }

            // Kinematic with no gravity, so the rigidbody moves only through MovePosition; Y
            // position and rotation are frozen.
            if (_rigidbody != null)
            {
                _rigidbody.useGravity = false;
                _rigidbody.isKinematic = true;
                _rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                _rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
                _rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
            }
        }

        public void Initialize(EnemyModel model, Vector3 spawnPosition)
        {
            _model = model;

            transform.position = spawnPosition;

            // Visuals are chosen once here; a later change to the model's form is not rendered.
            RenderForm(model.Form);

            // SetAlive(true) reactivates the GameObject and collider, letting a despawned view be
            // reused.
            SetAlive(true);
            SetMoving(false);

            RenderHealth();
        }

        public void Move(Vector3 displacement)
        {
            if (!IsAlive)
            {
                return;
            }

            if (displacement.sqrMagnitude <= 0f)
            {
                return;
            }

            // A blocked step is cancelled as a whole, with no sliding along the obstacle.
            if (IsBlocked(displacement))
            {
                return;
            }

            Vector3 targetPosition = _rigidbody != null
                ? _rigidbody.position + displacement
                : transform.position + displacement;

            // MovePosition on the kinematic body keeps interpolation working; without a rigidbody
            // the transform is set directly.
            if (_rigidbody != null)
            {
                _rigidbody.MovePosition(targetPosition);
            }
            else
            {
                transform.position = targetPosition;
            }
        }

        public void SetFacing(Vector3 moveDirection)
        {
            if (_visualRoot == null)
            {
                return;
            }

            // Nearly vertical movement keeps the current facing instead of flipping on tiny x
            // jitter.
            if (Mathf.Abs(moveDirection.x) < 0.01f)
            {
                return;
            }

            Vector3 scale = _initialVisualScale;
            // Moving right gives a negative x scale: an initial x of 2 becomes -2 when x > 0 and
            // stays 2 when x < 0.
            float directionSign = moveDirection.x > 0f
                ? -1f
                : 1f;
            scale.x = Mathf.Abs(_initialVisualScale.x) * directionSign;
            _visualRoot.localScale = scale;
        }

        public void SetMoving(bool isMoving)
        {
            if (_animator == null)
            {
                return;
            }

            _animator.SetBool(IsMovingId, isMoving);
        }

        public void PlayAttack()
        {
            if (_animator == null)
            {
                return;
            }
            
            _animator.ResetTrigger(AttackId);
            _animator.SetTrigger(AttackId);
        }

        public void TakeDamage(DamageData damage)
        {
            if (!IsAlive)
            {
                return;
            }

            // Any damage is applied only while the model is alive, so hits after death are
            // ignored.
            _model.TakeDamage(damage.Amount);
            
            _soundService.Play(SoundType.TakeEnemyDamage, 1f, 1f);
            
            RenderHealth();

            Debug.Log($"{name} took {damage.Amount} damage. HP: {_model.Health}/{_model.MaxHealth}");

            // The check follows the damage, so the killing hit both updates the bar and triggers
            // Die.
            if (!_model.IsAlive)
            {
                _soundService.Play(SoundType.HungerLow, 1f, 1f);
                Die();
            }
        }

        public void Despawn()
        {
            SetMoving(false);

            if (_healthBarView != null)
            {
                _healthBarView.Hide();
            }

            // Clearing the model makes IsAlive false; unlike Die, Despawn raises no Died event.
            _model = null;

            SetAlive(false);
        }

        private void Die()
        {
            SetMoving(false);

            if (_healthBarView != null)
            {
                _healthBarView.Hide();
            }

            // Died fires while the object is still active, and deactivation follows afterwards.
            Died?.Invoke(this);

            SetAlive(false);
        }

        private void RenderHealth()
        {
            if (_healthBarView == null)
            {
                return;
            }

            if (_model == null)
            {
                _healthBarView.Hide();
                return;
            }

            _healthBarView.Render(_model.Health, _model.MaxHealth);
        }

        private void SetAlive(bool isAlive)
        {
            gameObject.SetActive(isAlive);

            if (_collider != null)
            {
                _collider.enabled = isAlive;
            }
        }

        private void RenderForm(PlayerForm form)
        {
            // The controller and weapon use the light set only for Light and the dark set
            // otherwise, while each eye object is shown only for its exact form.
            bool isLight = form == PlayerForm.Light;
            bool isNight = form == PlayerForm.Dark;

            if (_animator != null)
            {
                _animator.runtimeAnimatorController = isLight
                    ? _lightAnimatorController
                    : _darkAnimatorController;

                // The flag and trigger are reset after the controller swap so no stale movement or
                // attack state carries over.
                _animator.SetBool(IsMovingId, false);
                _animator.ResetTrigger(AttackId);
            }

            if (_spriteRendererWeapon != null)
            {
                _spriteRendererWeapon.sprite = isLight
                    ? _lightWeapon
                    : _nightWeapon;

                // The weapon renderer is turned off when the chosen sprite is missing.
                _spriteRendererWeapon.enabled = _spriteRendererWeapon.sprite != null;
            }

            if (_lightEae != null)
            {
                _lightEae.SetActive(isLight);
            }

            if (_nightEae != null)
            {
                _nightEae.SetActive(isNight);
            }
        }

        private bool IsBlocked(Vector3 displacement)
        {
            if (_collider == null)
            {
                return false;
            }

            float distance = displacement.magnitude;

            if (distance <= 0f)
            {
                return false;
            }

            Vector3 direction = displacement / distance;

            GetCastData(out Vector3 center, out Vector3 halfExtents, out Quaternion rotation);

            // A shrunk box cast from just behind the front face over distance plus skin ends where
            // the real face would be after the move: extents 0.5, skin 0.03, step 0.1 gives 0.47 +
            // 0.13 = 0.6 = 0.5 + 0.1. Triggers are ignored.
            return Physics.BoxCast(
                center,
                halfExtents,
                direction,
                out _,
                rotation,
                distance + _skinWidth,
                _solidMask,
                QueryTriggerInteraction.Ignore
            );
        }

        private void GetCastData(out Vector3 center, out Vector3 halfExtents, out Quaternion rotation)
        {
            if (_collider is BoxCollider boxCollider)
            {
                center = boxCollider.transform.TransformPoint(boxCollider.center);

                // Absolute lossy scale keeps the size positive when a parent has a negative scale.
                Vector3 scaledSize = Vector3.Scale(boxCollider.size, Abs(boxCollider.transform.lossyScale));

                halfExtents = scaledSize * 0.5f;
                rotation = boxCollider.transform.rotation;
            }
            else
            {
                // Other collider types fall back to their world-aligned bounds, so the cast uses
                // no rotation.
                Bounds bounds = _collider.bounds;

                center = bounds.center;
                halfExtents = bounds.extents;
                rotation = Quaternion.identity;
            }

            // Extents are clamped to at least 0.01 so a collider thinner than twice the skin still
            // casts a valid box.
            halfExtents -= Vector3.one * _skinWidth;
            halfExtents.x = Mathf.Max(halfExtents.x, 0.01f);
            halfExtents.y = Mathf.Max(halfExtents.y, 0.01f);
            halfExtents.z = Mathf.Max(halfExtents.z, 0.01f);
        }

        private static Vector3 Abs(Vector3 value)
        {
            return new Vector3(
                Mathf.Abs(value.x),
                Mathf.Abs(value.y),
                Mathf.Abs(value.z)
            );
        }
    }
}
