/*
 * Forwards the player's form to the form view: it renders the current form once in Initialize and
 * again on every Changed event until Dispose unsubscribes.
 */
using Model;
using View;
using Zenject;

namespace Presentation
{
    public sealed class PlayerFormVisualPresenter : IInitializable, System.IDisposable
    {
        private readonly PlayerFormModel _formModel;
        private readonly PlayerFormView _view;

        public PlayerFormVisualPresenter(
            PlayerFormModel formModel,
            PlayerFormView view)
        {
            _formModel = formModel;
            _view = view;
        }

        public void Initialize()
        {
            _formModel.Changed += OnFormChanged;

            // This first render covers the form that was set before this presenter subscribed.
            _view.Render(_formModel.CurrentForm);
        }

        public void Dispose()
        {
            _formModel.Changed -= OnFormChanged;
        }

        private void OnFormChanged(PlayerForm form)
        {
            _view.Render(form);
        }
    }
}
