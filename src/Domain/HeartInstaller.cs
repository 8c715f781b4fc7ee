/*
 * Zenject installer that binds the heart config and scene view as singletons and lets the
 * container build HeartModel and HeartPresenter. It also exposes the heart view to enemies as
 * their attack target.
 */
using System;
using Model;
using Presentation;
using UnityEngine;
using View;
using Zenject;

namespace Domain
{
    [Serializable]
    public sealed class HeartInstaller : Installer
    {
        [Header("Heart")]
        [SerializeField] private HeartConfig _heartConfig;
        [SerializeField] private HeartView _heartView;
        
        public override void InstallBindings()
        {
            Container.Bind<HeartConfig>()
                .FromInstance(_heartConfig)
                .AsSingle();
            Container.Bind<HeartModel>()
                .AsSingle();
            Container.Bind<HeartView>()
                .FromInstance(_heartView)
                .AsSingle();
            // FromResolve hands out the HeartView instance bound above rather than creating
            // another, so this line depends on that binding existing.
            Container.Bind<IEnemyAttackTarget>()
                .To<HeartView>()
                .FromResolve();
            Container.BindInterfacesTo<HeartPresenter>()
                .AsSingle();
        }
    }
}
