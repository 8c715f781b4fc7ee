/*
 * Moves the player on each physics step from the move input. Input inside the dead zone only
 * clears the moving flag. Otherwise the stick vector is clamped to length 1 and turned into a
 * horizontal direction relative to the camera, which is stored as the facing direction. The stats
 * model then adjusts the hunger-based speed, and the view receives the displacement for this step,
 * the facing and the moving flag.
 */
using Domain;
using Model;
using UnityEngine;
using Zenject;

namespace Presentation
{
    public sealed class PlayerMovementPresenter : IInitializable, IFixedTickable, System.IDisposable
    {
        private readonly IPlayerMoveInput _input;
        private readonly IPlayerMovementView _view;
        private readonly PlayerConfig _config;
        private readonly PlayerHungerModel _hunger;
        private readonly Camera _camera;
        private readonly PlayerStatsModel _stats;
        private readonly PlayerFacingModel _facing;

        public PlayerMovementPresenter(
            IPlayerMoveInput input,
            IPlayerMovementView view,
            PlayerConfig config,
            PlayerHungerModel hunger,
            PlayerStatsModel stats,
            PlayerFacingModel facing,
            Camera camera)
        {
            _input = input;
            _view = view;
            _config = config;
            _hunger = hunger;
            _stats = stats;
            _facing = facing;
            _camera = camera;
        }

        public void Initialize()
        {
        }

        public void FixedTick()
        {
            var rawInput = _input.Move;

            // Comparing squared lengths avoids a square root; with a DeadZone of 0.2, any input
            // shorter than 0.2 counts as no movement. The facing direction is not updated here, so
            // it keeps its last value.
            if (rawInput.sqrMagnitude < _config.DeadZone * _config.DeadZone)
            {
                _view.SetMoving(false);
                return;
            }

            // Clamping stops diagonal keyboard input, about 1.41 long, from moving faster than a
            // full stick push.
            rawInput = Vector2.ClampMagnitude(rawInput, 1f);

            var direction = ConvertInputToCameraRelativeDirection(rawInput);

            _facing.SetDirection(direction);

            var baseMoveSpeed = _hunger.CurrentMoveSpeed;
            var moveSpeed = _stats.GetMoveSpeed(baseMoveSpeed);

            // The displacement is scaled by the fixed timestep because this runs in FixedTick, so
            // the speed is in units per second.
            var delta = direction * moveSpeed * Time.fixedDeltaTime;

            _view.Move(delta);
            _view.SetFacing(direction);
            _view.SetMoving(true);
        }

        public void Dispose()
        {
        }

        private Vector3 ConvertInputToCameraRelativeDirection(Vector2 inputDirection)
        {
            var forward = _camera.transform.forward;
            var right = _camera.transform.right;

            // Dropping the vertical part keeps a tilted camera from steering movement up or down;
            // normalizing afterwards restores unit length, so the tilt does not slow the player.
            forward.y = 0f;
            right.y = 0f;

            forward.Normalize();
            right.Normalize();

            var result = right * inputDirection.x + forward * inputDirection.y;

            if (result.sqrMagnitude > 1f)
            {
                result.Normalize();
            }

            return result;
        }
    }
}
