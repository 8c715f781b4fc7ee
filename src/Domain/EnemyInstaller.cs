/*
 * Registers the enemy and wave configs and the spawn point array as instances. It builds an
 * EnemyPool from the prefab and parent transform, and binds EnemyWavePresenter under both its
 * interfaces and its own type.
 */
using System;
using UnityEngine;
using Zenject;
using View;
using Presentation;

namespace Domain
{
    [Serializable]
    public sealed class EnemyInstaller : Installer
    {
        [Header("Configs")]
        [SerializeField]
        private EnemyConfig _enemyConfig;

        [SerializeField]
        private EnemyWaveConfig _waveConfig;

        [Header("Prefab")]
        [SerializeField]
        private EnemyView _enemyPrefab;

        [SerializeField]
        private Transform _enemyRoot;

        [Header("Spawn Points")]
        [SerializeField]
        private EnemySpawnPointView[] _spawnPoints;

        public override void InstallBindings()
        {
            Container.Bind<EnemyConfig>()
                .FromInstance(_enemyConfig)
                .AsSingle();

            Container.Bind<EnemyWaveConfig>()
                .FromInstance(_waveConfig)
                .AsSingle();

            Container.Bind<EnemySpawnPointView[]>()
                .FromInstance(_spawnPoints)
                .AsSingle();

            // WithArguments feeds the prefab and root to EnemyPool's constructor, matched by type;
            // any other constructor parameters still come from the container.
            Container.Bind<EnemyPool>()
                .AsSingle()
                .WithArguments(_enemyPrefab, _enemyRoot);

            // Other code can request the presenter by its concrete class as well as by its
            // interfaces, and every request shares one instance.
            Container
                .BindInterfacesAndSelfTo<EnemyWavePresenter>()
                .AsSingle();
        }
    }
}
