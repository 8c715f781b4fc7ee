/*
 * Keeps the player's form in step with the day phase, using the configured day form for Day and
 * the night form for every other phase. Initialize subscribes to phase changes and then applies
 * the current phase right away, so the form is correct before the first change event; Dispose
 * unsubscribes.
 */
using Domain;
using Model;
using Zenject;

namespace Presentation
{
    public sealed class PlayerFormDayPhasePresenter : IInitializable, System.IDisposable
    {
        private readonly IReadOnlyGameTime _gameTime;
        private readonly PlayerFormModel _formModel;
        private readonly PlayerConfig _playerConfig;

        public PlayerFormDayPhasePresenter(
            IReadOnlyGameTime gameTime,
            PlayerFormModel formModel,
            PlayerConfig playerConfig)
        {
            _gameTime = gameTime;
            _formModel = formModel;
            _playerConfig = playerConfig;
        }

        public void Initialize()
        {
            _gameTime.PhaseChanged += OnPhaseChanged;

            ApplyPhase(_gameTime.Phase);
        }

        public void Dispose()
        {
            _gameTime.PhaseChanged -= OnPhaseChanged;
        }

        private void OnPhaseChanged(DayPhase phase)
        {
            ApplyPhase(phase);
        }

        private void ApplyPhase(DayPhase phase)
        {
            // Any phase other than Day selects NightForm, not only Night itself.
            var form = phase == DayPhase.Day
                ? _playerConfig.DayForm
                : _playerConfig.NightForm;

            _formModel.SetForm(form);
        }
    }
}
