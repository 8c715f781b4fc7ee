/*
 * Zenject installer for world items and resource nodes. It pre-fills a world item registry with
 * the items already placed in the scene and builds a pool for spawning more. It sets up two
 * proximity detectors around the player, one for pickups and one for harvestable nodes, and binds
 * the presenters for harvesting, respawning, phase changes and pickup, which share these
 * registries, pool and detectors through injection.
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
    public sealed class ItemInstaller : Installer
    {
        [Header("Items")]
        [SerializeField] private WorldItemView _worldItemPrefab;
        [SerializeField] private Transform _worldItemsRoot;
        [SerializeField] private WorldItemView[] _initialWorldItems;

        [Header("Player")]
        [SerializeField] private Transform _playerTransform;
        [SerializeField] private float _pickupRadius = 1.5f;

        [Header("Detection")]
        [SerializeField] private LayerMask _itemLayerMask;
        [SerializeField] private LayerMask _resourceLayerMask;

        [Header("Resources")]
        [SerializeField] private ResourceNodeView[] _resourceNodes;

        public override void InstallBindings()
        {
            // Built by hand and filled before it is bound, so the items already in the scene are
            // registered before any consumer receives the registry.
            var worldItemRegistry = new WorldItemRegistry();

            for (var i = 0; i < _initialWorldItems.Length; i++)
            {
                worldItemRegistry.Register(_initialWorldItems[i]);
            }

            Container.Bind<WorldItemRegistry>()
                .FromInstance(worldItemRegistry)
                .AsSingle();

            // The pool is given the item prefab and the parent transform as extra constructor
            // arguments.
            Container.Bind<WorldItemPool>()
                .AsSingle()
                .WithArguments(_worldItemPrefab, _worldItemsRoot);

            // Both detectors use the same player transform and pickup radius and differ only in
            // the layer mask, so changing the radius affects pickup and harvesting alike.
            Container.Bind<WorldItemDetector>()
                .AsSingle()
                .WithArguments(_playerTransform, _pickupRadius, _itemLayerMask);

            Container.Bind<ResourceNodeDetector>()
                .AsSingle()
                .WithArguments(_playerTransform, _pickupRadius, _resourceLayerMask);

            // Constructed immediately with the inspector's node array rather than by the
            // container.
            Container.Bind<ResourceNodeRegistry>()
                .FromInstance(new ResourceNodeRegistry(_resourceNodes))
                .AsSingle();

            // BindInterfacesAndSelfTo makes the presenter injectable by its concrete type as well
            // as through its interfaces.
            Container.BindInterfacesAndSelfTo<ResourceHarvestPresenter>()
                .AsSingle();

            Container.BindInterfacesAndSelfTo<WorldItemRespawnPresenter>()
                .AsSingle();

            // Only this presenter's interfaces are bound, so other classes cannot inject it by its
            // concrete type.
            Container.BindInterfacesTo<WorldItemPhasePresenter>()
                .AsSingle();

            Container.BindInterfacesAndSelfTo<ItemPickupPresenter>()
                .AsSingle();
        }
    }
}
