/*
 * Handles the player's interact action for world items and resource nodes. Each frame it points an
 * interaction hint at the nearest world item, or failing that the nearest resource node, with at
 * most one hint shown. When interact is pressed it tries to add the nearest world item to the
 * inventory and hand it to the respawn presenter. Only if that fails does it try to harvest the
 * nearest resource node. Input is enabled in Initialize and disabled, with hints hidden, in
 * Dispose.
 */
using System;
using Model;
using UnityEngine;
using View;
using Zenject;

namespace Presentation
{
    public sealed class ItemPickupPresenter : IInitializable, ITickable, IDisposable
    {
        private const float ItemPickUpVolume = 0.45f;
        private readonly IPlayerInteractInput _input;
        private readonly WorldItemDetector _worldItemDetector;
        private readonly ResourceNodeDetector _resourceNodeDetector;
        private readonly ResourceHarvestPresenter _resourceHarvestPresenter;
        private readonly WorldItemRespawnPresenter _worldItemRespawnPresenter;
        private readonly InventoryModel _inventory;
        private readonly ISoundService _soundService;

        /// <summary>
        /// The views currently showing a hint, kept so that a hint is hidden only when the target
        /// changes.
        /// </summary>
        private WorldItemView _hintedWorldItem;
        private ResourceNodeView _hintedResourceNode;

        public ItemPickupPresenter(
            IPlayerInteractInput input,
            WorldItemDetector worldItemDetector,
            ResourceNodeDetector resourceNodeDetector,
            ResourceHarvestPresenter resourceHarvestPresenter,
            WorldItemRespawnPresenter worldItemRespawnPresenter,
            InventoryModel inventory,
            ISoundService soundService)
        {
            _input = input;
            _worldItemDetector = worldItemDetector;
            _resourceNodeDetector = resourceNodeDetector;
            _resourceHarvestPresenter = resourceHarvestPresenter;
            _worldItemRespawnPresenter = worldItemRespawnPresenter;
            _inventory = inventory;
            _soundService = soundService;
        }

        public void Initialize()
        {
            _input.Enable();
        }

        public void Tick()
        {
            // Hints are refreshed before input is read, so the target hinted this frame matches
            // what TryGetNearest returns below.
            UpdateInteractionHints();

            if (!_input.InteractPressed)
                return;

            // World items take priority; harvesting is tried only when no item was picked up,
            // including when the inventory refused it.
            if (TryPickupWorldItem())
                return;

            TryCollectResource();
        }

        public void Dispose()
        {
            HideCurrentHintsImmediate();
            _input.Disable();
        }

        private void UpdateInteractionHints()
        {
            // A world item in range suppresses the resource hint even if a resource node is also
            // nearby.
            if (_worldItemDetector.TryGetNearest(out var nearestWorldItem))
            {
                SetWorldItemHint(nearestWorldItem);
                SetResourceNodeHint(null);
                return;
            }

            if (_resourceNodeDetector.TryGetNearest(out var nearestResource))
            {
                SetWorldItemHint(null);
                SetResourceNodeHint(nearestResource);
                return;
            }

            SetWorldItemHint(null);
            SetResourceNodeHint(null);
        }

        private void SetWorldItemHint(WorldItemView worldItem)
        {
            // The same target as last frame needs nothing, so the hint is not restarted every
            // frame.
            if (_hintedWorldItem == worldItem)
                return;

            // The old target is hidden before the new one is shown.
            if (_hintedWorldItem != null)
                _hintedWorldItem.HideInteractionHint();

            _hintedWorldItem = worldItem;

            if (_hintedWorldItem != null)
                _hintedWorldItem.ShowInteractionHint();
        }

        private void SetResourceNodeHint(ResourceNodeView resourceNode)
        {
            if (_hintedResourceNode == resourceNode)
                return;

            if (_hintedResourceNode != null)
                _hintedResourceNode.HideInteractionHint();

            _hintedResourceNode = resourceNode;

            if (_hintedResourceNode != null)
                _hintedResourceNode.ShowInteractionHint();
        }

        private bool TryPickupWorldItem()
        {
            if (!_worldItemDetector.TryGetNearest(out var nearestWorldItem))
                return false;

            // Adds the whole stack; when the inventory refuses it, the item stays in the world and
            // a log line is written.
            var added = _inventory.TryAdd(nearestWorldItem.Item, nearestWorldItem.Amount);

            if (!added)
            {
                Debug.Log("Can't add item to inventory");
                return false;
            }
            
            _soundService.Play(SoundType.ItemPickUp, ItemPickUpVolume, 1f);
            
            // The hint is hidden immediately and the reference dropped, so the next
            // UpdateInteractionHints does not try to hide it again.
            nearestWorldItem.HideInteractionHintImmediate();

            if (_hintedWorldItem == nearestWorldItem)
                _hintedWorldItem = null;

            // What happens to the picked-up view next is left to the respawn presenter.
            _worldItemRespawnPresenter.HandlePickedUp(nearestWorldItem);

            return true;
        }

        private bool TryCollectResource()
        {
            if (!_resourceNodeDetector.TryGetNearest(out var nearestResource))
                return false;

            // The harvest presenter decides whether the node can be harvested; on failure its hint
            // stays.
            if (!_resourceHarvestPresenter.TryHarvest(nearestResource))
                return false;

            nearestResource.HideInteractionHintImmediate();

            if (_hintedResourceNode == nearestResource)
                _hintedResourceNode = null;

            return true;
        }

        /// <summary>
        /// Hides both current hints with the immediate variant and forgets them, so nothing is left
        /// showing once input is disabled.
        /// </summary>
        private void HideCurrentHintsImmediate()
        {
            if (_hintedWorldItem != null)
            {
                _hintedWorldItem.HideInteractionHintImmediate();
                _hintedWorldItem = null;
            }

            if (_hintedResourceNode != null)
            {
                _hintedResourceNode.HideInteractionHintImmediate();
                _hintedResourceNode = null;
            }
        }
    }
}
