/*
 * Zenject installer for the inventory. It sizes the shared InventoryModel from three constants,
 * binds the panel view from the inspector and builds the presenter that connects the two.
 */
using Model;
using Presentation;
using System;
using UnityEngine;
using View;
using Zenject;

namespace Domain
{
    [Serializable]
    public sealed class InventoryInstaller : Installer
    {
        private const int QuickSlots = 5;
        private const int MainSlots = 20;
        private const int MaxStack = 12;

        [SerializeField] private InventoryPanelView _inventoryPanelView;

        public override void InstallBindings()
        {
            // The model receives 25 total slots (5 quick plus 20 main) and a stack limit of 12 as
            // extra constructor arguments.
            Container.Bind<InventoryModel>()
                .AsSingle()
                .WithArguments(QuickSlots + MainSlots, MaxStack);
            Container.BindInstance(_inventoryPanelView).AsSingle();
            Container.BindInterfacesTo<InventoryPresenter>().AsSingle();
        }
    }
}
