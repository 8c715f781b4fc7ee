// Small working replacement for Zenject's SceneContext and its kernel, written from the calls in src/ and the host's needs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// The host calls Run() after building the scene with inactive roots. Start initialises,
    /// Update/FixedUpdate/LateUpdate tick, OnDestroy disposes in reverse binding order.
    /// </summary>
    public sealed class SceneContext : MonoBehaviour
    {
        private readonly DiContainer _container = new DiContainer();
        private List<IInitializable> _initializables = new List<IInitializable>();
        private List<ITickable> _tickables = new List<ITickable>();
        private List<IFixedTickable> _fixedTickables = new List<IFixedTickable>();
        private List<ILateTickable> _lateTickables = new List<ILateTickable>();
        private List<IDisposable> _disposables = new List<IDisposable>();

        public List<MonoInstaller> Installers { get; set; } = new List<MonoInstaller>();

        public DiContainer Container => _container;

        /// <summary>
        /// Unlike Zenject's SceneContext, which by default runs itself from Awake, this stub has no
        /// Awake and does nothing until Run is called.
        /// </summary>
        public void Run()
        {
            _container.Bind<DiContainer>().FromInstance(_container);

            foreach (MonoInstaller installer in Installers)
            {
                _container.Inject(installer);
                installer.InstallBindings();
            }

            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>(true))
            {
                if (!Installers.Contains(behaviour as MonoInstaller))
                {
                    _container.Inject(behaviour);
                }
            }

            _container.ResolveNonLazy();

            _initializables = Distinct<IInitializable>();
            _tickables = Distinct<ITickable>();
            _fixedTickables = Distinct<IFixedTickable>();
            _lateTickables = Distinct<ILateTickable>();
            _disposables = Distinct<IDisposable>();
        }

        private List<T> Distinct<T>() where T : class =>
            _container.ResolveAll<T>().Distinct<T>(ReferenceEqualityComparer.Instance).ToList();

        private void Start()
        {
            foreach (IInitializable initializable in _initializables)
            {
                initializable.Initialize();
            }
        }

        private void Update()
        {
            foreach (ITickable tickable in _tickables)
            {
                tickable.Tick();
            }
        }

        private void FixedUpdate()
        {
            foreach (IFixedTickable tickable in _fixedTickables)
            {
                tickable.FixedTick();
            }
        }

        private void LateUpdate()
        {
            foreach (ILateTickable tickable in _lateTickables)
            {
                tickable.LateTick();
            }
        }

        private void OnDestroy()
        {
            List<IDisposable> disposables = _disposables;
            _disposables = new List<IDisposable>();

            for (int i = disposables.Count - 1; i >= 0; i--)
            {
                disposables[i].Dispose();
            }
        }
    }
}
