/*
 * Copies the surface reported by the detector view into the surface model. It sets the view's
 * current value once in Initialize and then applies every SurfaceChanged event until Dispose
 * unsubscribes.
 */
using System;
using Domain;
using Model;
using Zenject;

namespace Presentation
{
    public sealed class PlayerSurfacePresenter : IInitializable, IDisposable
    {
        private readonly IPlayerSurfaceDetectorView _view;
        private readonly PlayerSurfaceModel _model;

        public PlayerSurfacePresenter(
            IPlayerSurfaceDetectorView view,
            PlayerSurfaceModel model)
        {
            _view = view;
            _model = model;
        }

        public void Initialize()
        {
            _view.SurfaceChanged += OnSurfaceChanged;

            // Seeds the model so it is correct before the view reports its first change.
            _model.SetSurface(_view.CurrentSurface);
        }

        public void Dispose()
        {
            _view.SurfaceChanged -= OnSurfaceChanged;
        }

        private void OnSurfaceChanged(FootstepSurfaceType surface)
        {
            _model.SetSurface(surface);
        }
    }
}
