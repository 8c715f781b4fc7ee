/*
 * Feeds elapsed game time into the hunger of the player's active form and shows the result. Each
 * MinuteChanged turns the game clock into an absolute minute count, and the difference from the
 * previous count is deducted from the active hunger. Form changes switch which hunger is active.
 * Every ActiveHungerChanged is rendered, and stage changes, tracked separately per form, play a
 * worsening or improving sound.
 */
using System;
using Model;
using View;
using Zenject;

namespace Presentation
{
    public sealed class HungerPresenter : IInitializable, IDisposable
    {
        private const int MinutesPerDay = 1440;

        private const float HungerLowVolume = 2.2f;
        private const float HungerUpVolume = 2f;

        private readonly PlayerHungerModel _hunger;
        private readonly PlayerFormModel _formModel;
        private readonly IReadOnlyGameTime _gameTime;
        private readonly HungerView _view;
        private readonly ISoundService _soundService;

        /// <summary>
        /// Absolute minute at the last tick, used to measure how many minutes passed between
        /// events.
        /// </summary>
        private int _previousAbsoluteMinute;

        /// <summary>
        /// Each form has its own first-seen flag and last stage, so switching forms never compares
        /// a Light stage with a Dark one.
        /// </summary>
        private bool _hasLightPreviousStage;
        private bool _hasDarkPreviousStage;

        private HungerStage _previousLightStage;
        private HungerStage _previousDarkStage;

        public HungerPresenter(
            PlayerHungerModel hunger,
            PlayerFormModel formModel,
            IReadOnlyGameTime gameTime,
            HungerView view,
            ISoundService soundService)
        {
            _hunger = hunger;
            _formModel = formModel;
            _gameTime = gameTime;
            _view = view;
            _soundService = soundService;
        }

        public void Initialize()
        {
            // Taken before subscribing, so the first MinuteChanged measures from startup rather
            // than from minute zero.
            _previousAbsoluteMinute = GetAbsoluteMinute();

            _formModel.Changed += OnFormChanged;
            _gameTime.MinuteChanged += OnMinuteChanged;
            _hunger.ActiveHungerChanged += OnActiveHungerChanged;

            _hunger.SetActiveForm(_formModel.CurrentForm);
            // Pushes the initial state to the view; this first report per form only sets the
            // baseline stage and makes no sound.
            _hunger.NotifyActiveChanged();
        }

        public void Dispose()
        {
            _formModel.Changed -= OnFormChanged;
            _gameTime.MinuteChanged -= OnMinuteChanged;
            _hunger.ActiveHungerChanged -= OnActiveHungerChanged;
        }

        private void OnFormChanged(PlayerForm form)
        {
            _hunger.SetActiveForm(form);
        }

        private void OnMinuteChanged()
        {
            var currentAbsoluteMinute = GetAbsoluteMinute();
            // For example, a previous count of 3075 and a current one of 3078 give 3 elapsed
            // minutes.
            var elapsedMinutes = currentAbsoluteMinute - _previousAbsoluteMinute;

            _previousAbsoluteMinute = currentAbsoluteMinute;

            // Zero or negative gaps, such as a repeated minute or a clock set back, still count as
            // one minute, so hunger keeps draining.
            if (elapsedMinutes <= 0)
                elapsedMinutes = 1;

            _hunger.DecreaseActiveByGameMinutes(elapsedMinutes);
        }

        private void OnActiveHungerChanged(
            PlayerForm form,
            float value,
            float maxValue,
            float percent,
            HungerStage stage)
        {
            _view.Render(form, value, maxValue, percent, stage);
            HandleHungerStageSound(form, stage);
        }

        private void HandleHungerStageSound(PlayerForm form, HungerStage currentStage)
        {
            if (form == PlayerForm.Light)
            {
                // The first stage seen for a form is stored without a sound, so starting the game
                // already Hungry stays silent.
                if (!_hasLightPreviousStage)
                {
                    _hasLightPreviousStage = true;
                    _previousLightStage = currentStage;
                    return;
                }

                PlayStageTransitionSound(_previousLightStage, currentStage);
                _previousLightStage = currentStage;
                return;
            }

            if (!_hasDarkPreviousStage)
            {
                _hasDarkPreviousStage = true;
                _previousDarkStage = currentStage;
                return;
            }

            PlayStageTransitionSound(_previousDarkStage, currentStage);
            _previousDarkStage = currentStage;
        }

        private void PlayStageTransitionSound(HungerStage previousStage, HungerStage currentStage)
        {
            // The same stage means the value only moved within it, which makes no sound.
            if (previousStage == currentStage)
                return;

            var previousSeverity = GetStageSeverity(previousStage);
            var currentSeverity = GetStageSeverity(currentStage);

            // Only the direction counts, so going from Normal straight to Starving plays a single
            // HungerLow.
            if (currentSeverity > previousSeverity)
            {
                // Hunger worsened
                _soundService.Play(SoundType.HungerLow, HungerLowVolume, 1f);
                return;
            }

            if (currentSeverity < previousSeverity)
            {
                // Hunger improved
                _soundService.Play(SoundType.HungerUp, HungerUpVolume, 1f);
            }
        }

        /// <summary>
        /// Orders stages for comparison: Normal 0, Hungry 1, Starving 2, and any other value 0,
        /// like Normal.
        /// </summary>
        private static int GetStageSeverity(HungerStage stage)
        {
            return stage switch
            {
                HungerStage.Normal => 0,
                HungerStage.Hungry => 1,
                HungerStage.Starving => 2,
                _ => 0,
            };
        }

        private int GetAbsoluteMinute()
        {
            // Day 2 at 03:15 gives 2*1440 + 3*60 + 15 = 3075.
            return
                _gameTime.CurrentDay * MinutesPerDay +
                _gameTime.Hour * 60 +
                _gameTime.Minute;
        }
    }
}
