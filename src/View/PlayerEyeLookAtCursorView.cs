/*
 * Slides an eye visual a fixed distance from its rest position toward the pointer. Each LateUpdate
 * casts a ray from the camera through the pointer onto a plane that passes through the eye socket
 * and faces along its forward axis. The hit point is turned into socket-local space, and the eye
 * is placed _maxOffset from rest in that direction, either at once or eased by a lerp.
 */
using UnityEngine;
using UnityEngine.InputSystem;
namespace View
{
    public sealed class PlayerEyeLookAtCursorView : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] private Transform _eyeSocket;
        [SerializeField] private Transform _eyeVisual;
        [SerializeField] private Camera _camera;
        [Header("Movement")]
        [SerializeField] private float _maxOffset = 0.035f;
        [SerializeField] private bool _smoothMovement = true;
        [SerializeField] private float _moveSpeed = 20f;
        private Vector3 _initialLocalPosition;
        private void Awake()
        {
            if (_eyeSocket == null)
                _eyeSocket = transform;
            if (_eyeVisual == null)
                _eyeVisual = transform;
            if (_camera == null)
                _camera = Camera.main;
            // The rest position is read once, and the offset maths treats it as a socket-local
            // point.
            _initialLocalPosition = _eyeVisual.localPosition;
        }
        private void LateUpdate()
        {
            if (_camera == null || _eyeSocket == null || _eyeVisual == null)
                return;
            if (!TryGetCursorWorldPosition(out var cursorWorldPosition))
                return;
            var localTarget = _eyeSocket.InverseTransformPoint(cursorWorldPosition);
            var offsetFromRest = new Vector2(
                localTarget.x - _initialLocalPosition.x,
                localTarget.y - _initialLocalPosition.y);
            // When the pointer lies within about 0.0316 units of rest (sqrt 0.001), the eye keeps
            // its current position instead of normalizing a near-zero vector.
            if (offsetFromRest.sqrMagnitude <= 0.001f)
                return;
            var offsetDirection = offsetFromRest.normalized;
            // Only the direction matters. An offset of (0.3, -0.4) normalizes to (0.6, -0.8) and
            // gives rest + (0.021, -0.028, 0) with the default 0.035. Z stays at rest.
            var targetLocalPosition = _initialLocalPosition
                                      + new Vector3(offsetDirection.x * _maxOffset, offsetDirection.y * _maxOffset, 0f);
            if (_smoothMovement)
            {
                // Each frame closes a fraction deltaTime*speed of the remaining gap, about 0.33 at
                // 60 fps with speed 20. Lerp clamps that fraction at 1, so at very low frame rates
                // the eye snaps.
                _eyeVisual.localPosition = Vector3.Lerp(
                    _eyeVisual.localPosition,
                    targetLocalPosition,
                    Time.deltaTime * _moveSpeed);
                return;
            }
            _eyeVisual.localPosition = targetLocalPosition;
        }
        private bool TryGetCursorWorldPosition(out Vector3 worldPosition)
        {
            worldPosition = default;
            // With no pointer device the eye stays where it is.
            if (Pointer.current == null)
                return false;
            var cursorPosition = Pointer.current.position.ReadValue();
            var ray = _camera.ScreenPointToRay(cursorPosition);
            var tracePlane = new Plane(_eyeSocket.forward, _eyeSocket.position);
            // Raycast fails when the ray is parallel to the plane or the plane lies behind the
            // camera, and then the eye is left unmoved.
            if (!tracePlane.Raycast(ray, out var distance))
                return false;
            worldPosition = ray.GetPoint(distance);
            return true;
        }
    }
}
