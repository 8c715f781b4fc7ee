/*
 * Keeps the camera trailing a target at a fixed offset. Initialize records the starting
 * camera-to-target offset, and each LateTick eases the camera toward the target position plus that
 * offset.
 */
using Domain;
using Model;
using UnityEngine;
using Zenject;

namespace Presentation
{
    public sealed class CameraFollowPresenter : IInitializable, ILateTickable
    {
        private readonly Camera _camera;
        private readonly ICameraFollowTarget _target;
        private readonly CameraFollowConfig _config;

        private Vector3 _offset;
        /// <summary>
        /// SmoothDamp's running velocity, carried between frames by ref so the easing continues
        /// smoothly.
        /// </summary>
        private Vector3 _velocity;

        public CameraFollowPresenter(
            Camera camera,
            ICameraFollowTarget target,
            CameraFollowConfig config)
        {
            _camera = camera;
            _target = target;
            _config = config;
        }

        public void Initialize()
        {
            // Captured once, so the camera and target must already be placed; e.g. camera at
            // (0,10,-10) and target at the origin keeps the camera 10 up and 10 back.
            _offset = _camera.transform.position - _target.Position;
        }

        public void LateTick()
        {
            var desiredPosition = _target.Position + _offset;
            _camera.transform.position = Vector3.SmoothDamp(
                _camera.transform.position,
                desiredPosition,
                ref _velocity,
                _config.SmoothTime);
        }
    }
}
