/*
 * Handles harvesting from resource nodes. Initialize builds a cooldown model for each registered
 * node that has a config. Tick advances those cooldowns by frame time and refreshes a node when it
 * becomes available again. TryHarvest adds a rolled amount of the phase-dependent item to the
 * inventory and restarts that node's cooldown. Day/night phase changes refresh every node's
 * preview, since the item offered depends on whether it is night.
 */
using System.Collections.Generic;
using Domain;
using Model;
using UnityEngine;
using View;
using Zenject;

namespace Presentation
{
    public sealed class ResourceHarvestPresenter : IInitializable, ITickable, System.IDisposable
    {
        private const float ResourcePickUpVolume = 0.45f;

        private readonly ResourceNodeRegistry _registry;
        private readonly IReadOnlyGameTime _gameTime;
        private readonly InventoryModel _inventory;
        private readonly ISoundService _soundService;

        /// <summary>
        /// Nodes without a config get no entry here, so they are never ticked, refreshed or
        /// harvestable.
        /// </summary>
        private readonly Dictionary<ResourceNodeView, ResourceNodeModel> _models =
            new();

        public ResourceHarvestPresenter(
            ResourceNodeRegistry registry,
            IReadOnlyGameTime gameTime,
            InventoryModel inventory,
            ISoundService soundService)
        {
            _registry = registry;
            _gameTime = gameTime;
            _inventory = inventory;
            _soundService = soundService;
        }

        public void Initialize()
        {
            // Clearing lets a repeated Initialize rebuild the models from scratch.
            _models.Clear();

            foreach (var node in _registry.Nodes)
            {
                if (node == null)
                {
                    continue;
                }

                if (node.Config == null)
                {
                    Debug.LogWarning(
                        "Resource node has no config: " + node.name,
                        node);

                    continue;
                }

                _models[node] = new ResourceNodeModel(node.Config.CooldownSeconds);
            }

            _gameTime.PhaseChanged += OnPhaseChanged;
            RefreshAllViews();
        }

        public void Tick()
        {
            foreach (var pair in _models)
            {
                var node = pair.Key;
                var model = pair.Value;

                // RefreshView runs only when Tick reports a change to available; otherwise the
                // view is left alone.
                var becameAvailable = model.Tick(Time.deltaTime);

                if (becameAvailable)
                {
                    RefreshView(node, model);
                }
            }
        }

        public bool TryHarvest(ResourceNodeView node)
        {
            if (node == null)
            {
                return false;
            }

            // Nodes skipped during Initialize, or nodes not in the registry, fail here.
            if (!_models.TryGetValue(node, out var model))
            {
                return false;
            }

            if (!model.IsAvailable)
            {
                return false;
            }

            var config = node.Config;
            var isNight = _gameTime.Phase == DayPhase.Night;
            var item = config.GetItem(isNight);

            if (item == null)
            {
                Debug.LogWarning(
                    $"Resource node has no item for phase: {_gameTime.Phase}",
                    node);

                return false;
            }

            var amount = RollAmount(config);

            // When TryAdd refuses, the cooldown is not started, so the node stays harvestable.
            if (!_inventory.TryAdd(item, amount))
            {
                Debug.Log("Can't add collected resource to inventory");
                return false;
            }

            _soundService.Play(SoundType.ItemPickUp, ResourcePickUpVolume, 1f);

            // The cooldown starts only after the item has been stored.
            model.StartCooldown();
            RefreshView(node, model);

            return true;
        }

        public void Dispose()
        {
            _gameTime.PhaseChanged -= OnPhaseChanged;
        }

        private void OnPhaseChanged(DayPhase phase)
        {
            RefreshAllViews();
        }

        private void RefreshAllViews()
        {
            foreach (var pair in _models)
            {
                RefreshView(pair.Key, pair.Value);
            }
        }

        private void RefreshView(ResourceNodeView node, ResourceNodeModel model)
        {
            if (node == null)
            {
                return;
            }

            var isNight = _gameTime.Phase == DayPhase.Night;
            // The preview follows the current phase, and a null item is passed to the view
            // unchanged.
            var item = node.Config.GetItem(isNight);

            node.SetItemPreview(item);
            node.SetAvailable(model.IsAvailable);
        }

        private static int RollAmount(ResourceNodeConfig config)
        {
            var amount = config.BaseAmount;

            // e.g. BaseAmount 2, BonusAmount 1 and BonusChance 0.25 give 3 on roughly a quarter of
            // rolls and 2 otherwise.
            if (Random.value <= config.BonusChance)
            {
                amount += config.BonusAmount;
            }

            // Clamped so that a zero or negative total still yields one item.
            return Mathf.Max(1, amount);
        }
    }
}
