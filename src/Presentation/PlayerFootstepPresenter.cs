/*
 * Plays a footstep sound each time the footstep view raises its event. It chooses a water or
 * ground clip set from the surface model's current surface and picks at random among three clips,
 * never repeating the clip used last on that surface. Initialize subscribes and Dispose
 * unsubscribes. Each surface keeps its own last index, so walking on water does not change the
 * ground history.
 */
using System;
using Model;
using Zenject;

namespace Presentation
{
    public sealed class PlayerFootstepPresenter : IInitializable, IDisposable
    {
        private readonly IPlayerFootstepEventView _footstepView;
        private readonly PlayerSurfaceModel _surfaceModel;
        private readonly ISoundService _soundService;

        private readonly SoundType[] _groundSteps =
        {
            SoundType.StepOne,
            SoundType.StepTwo,
            SoundType.StepThree
        };

        private readonly SoundType[] _waterSteps =
        {
            SoundType.StepWaterOne,
            SoundType.StepWaterTwo,
            SoundType.StepWaterThree
        };

        /// <summary>
        /// -1 means no clip has played yet, so the first pick may be any index.
        /// </summary>
        private int _lastGroundStepIndex = -1;
        private int _lastWaterStepIndex = -1;

        public PlayerFootstepPresenter(
            IPlayerFootstepEventView footstepView,
            PlayerSurfaceModel surfaceModel,
            ISoundService soundService)
        {
            _footstepView = footstepView;
            _surfaceModel = surfaceModel;
            _soundService = soundService;
        }

        public void Initialize()
        {
            _footstepView.FootstepRequested += OnFootstepRequested;
        }

        public void Dispose()
        {
            _footstepView.FootstepRequested -= OnFootstepRequested;
        }

        private void OnFootstepRequested()
        {
            var soundType = _surfaceModel.CurrentSurface == FootstepSurfaceType.Water
                ? GetRandomWaterStep()
                : GetRandomGroundStep();

            var volumeMultiplier = 1f;
            // A random pitch spread of five percent either way keeps repeated steps from sounding
            // identical.
            var pitch = UnityEngine.Random.Range(0.95f, 1.05f);

            _soundService.Play(soundType, volumeMultiplier, pitch);
        }

        private SoundType GetRandomGroundStep()
        {
            var randomIndex = GetRandomIndexWithoutRepeat(_groundSteps.Length, _lastGroundStepIndex);
            _lastGroundStepIndex = randomIndex;

            return _groundSteps[randomIndex];
        }

        private SoundType GetRandomWaterStep()
        {
            var randomIndex = GetRandomIndexWithoutRepeat(_waterSteps.Length, _lastWaterStepIndex);
            _lastWaterStepIndex = randomIndex;

            return _waterSteps[randomIndex];
        }

        /// <summary>
        /// Draws again until the index differs from lastIndex; with length 3 and a last index of 1
        /// the result is 0 or 2. The integer overload of UnityEngine.Random.Range excludes the
        /// upper bound. A length of 0 or 1 returns 0 at once, because no different index exists and
        /// the loop would never end.
        /// </summary>
        private static int GetRandomIndexWithoutRepeat(int length, int lastIndex)
        {
            if (length <= 1)
            {
                return 0;
            }

            int randomIndex;

            do
            {
                randomIndex = UnityEngine.Random.Range(0, length);
            }
            while (randomIndex == lastIndex);

            return randomIndex;
        }
    }
}
