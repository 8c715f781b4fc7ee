/*
 * Connects the heart's model to its view: health, protection and player form changes are rendered,
 * and damage reported by the view is applied to the model with a hit sound.
 */
using System;
using Model;
using View;
using Zenject;

namespace Presentation
{
    public sealed class HeartPresenter : IInitializable, IDisposable
    {
        private readonly HeartModel _heart;
        private readonly HeartView _view;
        private readonly PlayerFormModel _formModel;
        private readonly ISoundService _soundService;

        public HeartPresenter(HeartModel heart, HeartView view, PlayerFormModel formModel,
            ISoundService soundService)
        {
            _heart = heart;
            _view = view;
            _formModel = formModel;
            _soundService = soundService;
        }

        public void Initialize()
        {
            _heart.HealthChanged += OnHealthChanged;
            _heart.ProtectionChanged += OnProtectionChanged;
            // The heart's look follows the player's current form.
            _formModel.Changed += OnFormChanged;
            _view.EnemyDamageReceived += OnEnemyDamageReceived;

            // The view is brought up to date at start: the form directly, and health and
            // protection through NotifyAll raising the model's change events to the handlers just
            // attached.
            _view.RenderForm(_formModel.CurrentForm);
            _heart.NotifyAll();
        }

        public void Dispose()
        {
            _heart.HealthChanged -= OnHealthChanged;
            _heart.ProtectionChanged -= OnProtectionChanged;
            _formModel.Changed -= OnFormChanged;
            _view.EnemyDamageReceived -= OnEnemyDamageReceived;
        }

        private void OnHealthChanged(int currentHealth, int maxHealth)
        {
            _view.RenderHealth(currentHealth, maxHealth);
        }

        private void OnProtectionChanged(HeartProtectionVisualState armorState, HeartProtectionVisualState fenceState)
        {
            _view.RenderProtection(armorState, fenceState);
        }

        private void OnFormChanged(PlayerForm form)
        {
            _view.RenderForm(form);
        }

        private void OnEnemyDamageReceived(int damage)
        {
            // The hit sound plays for every report, before the damage is applied to the model.
            _soundService.Play(SoundType.TakeHeartDamage, 1f, 1f);
            _heart.Damage(damage);
        }
    }
}
