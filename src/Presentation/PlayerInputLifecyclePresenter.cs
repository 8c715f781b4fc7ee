using System;
using Zenject;

namespace Presentation
{
    /// <summary>
    /// Owns the shared player input: enables it at start, and disables and disposes it when the
    /// scene ends, as IPlayerInput asks of its owner.
    /// </summary>
    public sealed class PlayerInputLifecyclePresenter : IInitializable, IDisposable
    {
        private readonly InputSystemPlayerInput _input;

        public PlayerInputLifecyclePresenter(InputSystemPlayerInput input)
        {
            _input = input;
        }

        public void Initialize()
        {
            _input.Enable();
        }

        public void Dispose()
        {
            _input.Disable();
            _input.Dispose();
        }
    }
}
