/*
 * Wires crafting into the container. The panel view, recipe array and station views come from the
 * inspector as instances, CraftingService is a plain single instance, and the two presenters are
 * bound by their interfaces.
 */
using System;
using UnityEngine;
using Zenject;
using Model;
using View;
using Presentation;

namespace Domain
{
    [Serializable]
    public sealed class CraftingInstaller : Installer
    {
        [SerializeField]
        private CraftingPanelView _craftingPanelView;

        [SerializeField]
        private CraftRecipeDefinition[] _recipes;

        [Header("Crafting Stations")]
        [SerializeField]
        private CraftingStationView[] _craftingStations;

        public override void InstallBindings()
        {
            Container.BindInstance(_craftingPanelView).AsSingle();
            Container.BindInstance(_recipes).AsSingle();

            // Bound explicitly by array type, so any request for CraftingStationView[] resolves to
            // this inspector list.
            Container.Bind<CraftingStationView[]>()
                .FromInstance(_craftingStations)
                .AsSingle();

            // Bound to its concrete type only, so consumers request the class itself and share one
            // instance.
            Container.Bind<CraftingService>().AsSingle();
            Container.BindInterfacesTo<CraftingPresenter>().AsSingle();
            Container.BindInterfacesTo<CraftingStationInteractionPresenter>().AsSingle();
        }
    }
}
