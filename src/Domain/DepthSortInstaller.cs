/*
 * Registers the depth sorting config and supplies DepthSortingPresenter with every
 * DepthSortableView found in the scene hierarchy, exposed as IDepthSortable.
 */
using System;
using UnityEngine;
using Zenject;
using View;
using Presentation;
using Model;

namespace Domain
{
    [Serializable]
    public sealed class DepthSortInstaller : Installer
    {
        [SerializeField]
        private DepthSortingConfig _depthSortingConfig;

        public override void InstallBindings()
        {
            Container.BindInstance(_depthSortingConfig).AsSingle();

            // The hierarchy search runs when first resolved, and AsCached reuses that result
            // afterwards.
            Container.Bind<IDepthSortable>()
                .To<DepthSortableView>()
                .FromComponentsInHierarchy()
                .AsCached();

            Container.BindInterfacesTo<DepthSortingPresenter>().AsSingle();
        }
    }
}
