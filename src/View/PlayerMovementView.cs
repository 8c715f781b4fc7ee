/*
 * Moves the player as a kinematic Rigidbody. Move box-casts the collider's world-size box along
 * the displacement and drops the whole step if anything on _solidMask is hit within the distance
 * plus the skin width. Otherwise the body moves with MovePosition. SetFacing mirrors the visual
 * root through the sign of its X scale, and SetMoving drives the IsMoving animator bool.
 */
using Model;
using UnityEngine;
namespace View
{
    public sealed class PlayerMovementView : MonoBehaviour, IPlayerMovementView
    {
        [Header("Physics")]
        [SerializeField] private Rigidbody _rigidbody;
        [SerializeField] private BoxCollider _boxCollider;
        [Header("Collision")]
        [SerializeField] private LayerMask _solidMask;
        [SerializeField, Min(0f)] private float _skinWidth = 0.03f;
        [Header("Visual")]
        [SerializeField] private Transform _visualRoot;
        [SerializeField] private Animator _animator;
        private Vector3 _initialVisualScale;
        private static readonly int IsMovingId = Animator.StringToHash("IsMoving");
        private void Awake()
        {
            if (_rigidbody == null)
                _rigidbody = GetComponent<Rigidbody>();
            if (_boxCollider == null)
                _boxCollider = GetComponent<BoxCollider>();
            if (_visualRoot != null)
                _initialVisualScale = _visualRoot.localScale;
            // Kinematic with no gravity, so only MovePosition moves the body. Y and rotation are
            // frozen so it stays on its plane.
            _rigidbody.useGravity = false;
            _rigidbody.isKinematic = true;
            _rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
            _rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
            _rigidbody.constraints = RigidbodyConstraints.FreezeRotation
                                     | RigidbodyConstraints.FreezePositionY;
        }
        public void Move(Vector3 displacement)
        {
            if (displacement.sqrMagnitude <= 0f)
                return;
            // A blocked step is skipped entirely, not shortened up to the contact point.
            if (IsBlocked(displacement))
                return;
            var targetPosition = _rigidbody.position + displacement;
            _rigidbody.MovePosition(targetPosition);
        }
        public void SetFacing(Vector3 moveDirection)
        {
            if (_visualRoot == null)
                return;
            // Near-zero horizontal input keeps the last facing. For example, moving straight along
            // Z does not flip the sprite.
            if (Mathf.Abs(moveDirection.x) < 0.01f)
                return;
            var scale = _initialVisualScale;
            // Rightward motion gives a negative X scale. With a start scale of (2,1,1), x=0.5
            // gives (-2,1,1) and x=-0.5 gives (2,1,1).
            var directionMultiplier = moveDirection.x > 0f ? -1f : 1f;
            scale.x = Mathf.Abs(_initialVisualScale.x) * directionMultiplier;
            _visualRoot.localScale = scale;
        }
        public void SetMoving(bool isMoving)
        {
            if (_animator == null)
                return;
            _animator.SetBool(IsMovingId, isMoving);
        }
        private bool IsBlocked(Vector3 displacement)
        {
            var distance = displacement.magnitude;
            if (distance <= 0f)
                return false;
            var direction = displacement / distance;
            GetBoxCastData(out var center, out var halfExtents, out var rotation);
            // The cast range is distance + skin width, so it reaches the skin gap removed from the
            // box. With a 0.1 step and a 0.03 skin it checks 0.13.
            return Physics.BoxCast(
                center,
                halfExtents,
                direction,
                out _,
                rotation,
                distance + _skinWidth,
                _solidMask,
                QueryTriggerInteraction.Ignore);
        }
        private void GetBoxCastData(
            out Vector3 center,
            out Vector3 halfExtents,
            out Quaternion rotation)
        {
            // TransformPoint keeps the collider's centre offset correct under this transform's
            // scale and rotation.
            center = transform.TransformPoint(_boxCollider.center);
            // Abs keeps the size positive when the lossy scale has a negative axis.
            var worldSize = Vector3.Scale(_boxCollider.size, Abs(transform.lossyScale));
            halfExtents = worldSize * 0.5f;
            // Shrinking by the skin width starts the cast just inside the collider's surface. A
            // world size of 1 gives a half extent of 0.5 - 0.03 = 0.47.
            halfExtents -= Vector3.one * _skinWidth;
            // The 0.01 floor keeps every extent positive when the collider is thinner than twice
            // the skin width.
            halfExtents.x = Mathf.Max(halfExtents.x, 0.01f);
            halfExtents.y = Mathf.Max(halfExtents.y, 0.01f);
            halfExtents.z = Mathf.Max(halfExtents.z, 0.01f);
            rotation = transform.rotation;
        }
        private static Vector3 Abs(Vector3 value)
        {
            return new Vector3(Mathf.Abs(value.x), Mathf.Abs(value.y), Mathf.Abs(value.z));
        }
    }
}
