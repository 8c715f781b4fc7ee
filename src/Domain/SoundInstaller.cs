/*
 * Zenject MonoInstaller that spawns the sound world from a prefab and binds ISoundService to
 * SoundService, both as singletons created at install time.
 */
using Model;
using UnityEngine;
using View;
using Zenject;

namespace Domain
{
    public sealed class SoundInstaller : MonoInstaller
    {
        [SerializeField] private SoundWorld _soundWorld;

        public override void InstallBindings()
        {
            // FromComponentInNewPrefab instantiates the prefab and takes its SoundWorld component,
            // and NonLazy makes this happen during install instead of on first injection.
            Container.Bind<SoundWorld>()
                .FromComponentInNewPrefab(_soundWorld)
                .AsSingle().NonLazy();

            // NonLazy builds the service at install, even if nothing has requested it yet.
            Container.Bind<ISoundService>()
                .To<SoundService>()
                .AsSingle().NonLazy();
        }
    }
}
