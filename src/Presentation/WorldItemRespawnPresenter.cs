/*
 * Handles picked-up world items: items that do not respawn are despawned at once, and the rest are
 * hidden and given a countdown of RespawnSeconds. Tick counts every timer down by frame time and
 * respawns expired items with the current day or night look. Picking up an item that is already
 * waiting resets its timer.
 */
using System.Collections.Generic;
using Model;
using UnityEngine;
using View;
using Zenject;

namespace Presentation
{
    public sealed class WorldItemRespawnPresenter : ITickable
    {
        private readonly IReadOnlyGameTime _gameTime;

        private readonly Dictionary<WorldItemView, float> _respawnTimers =
            new Dictionary<WorldItemView, float>();

        /// <summary>
        /// Reused lists: the keys are copied out first, so timers can be changed and removed
        /// without touching the dictionary while it is being enumerated.
        /// </summary>
        private readonly List<WorldItemView> _itemsToUpdate =
            new List<WorldItemView>();

        private readonly List<WorldItemView> _itemsToRespawn =
            new List<WorldItemView>();

        public WorldItemRespawnPresenter(IReadOnlyGameTime gameTime)
        {
            _gameTime = gameTime;
        }

        public void HandlePickedUp(WorldItemView item)
        {
            if (item == null)
            {
                return;
            }

            if (!item.ShouldRespawn)
            {
                item.Despawn();
                return;
            }

            item.HideForRespawn();
            // The indexer overwrites any existing entry, so one item never has two timers.
            _respawnTimers[item] = item.RespawnSeconds;
        }

        public void Tick()
        {
            if (_respawnTimers.Count == 0)
            {
                return;
            }

            _itemsToUpdate.Clear();
            _itemsToRespawn.Clear();

            foreach (var item in _respawnTimers.Keys)
            {
                _itemsToUpdate.Add(item);
            }

            for (var i = 0; i < _itemsToUpdate.Count; i++)
            {
                var item = _itemsToUpdate[i];

                // A destroyed view compares equal to null under Unity's object equality, so it is
                // queued only to have its timer removed and is never respawned.
                if (item == null)
                {
                    _itemsToRespawn.Add(item);
                    continue;
                }

                // For example, RespawnSeconds of 5 at 60 frames per second takes about 300 ticks
                // of roughly 0.0167 seconds before newTime reaches zero or below.
                var newTime = _respawnTimers[item] - Time.deltaTime;

                if (newTime > 0f)
                {
                    _respawnTimers[item] = newTime;
                    continue;
                }

                _itemsToRespawn.Add(item);
            }

            if (_itemsToRespawn.Count == 0)
            {
                return;
            }

            // The phase is read once per batch, so every item respawned in this frame gets the
            // same day or night look.
            var isNight = _gameTime.Phase == DayPhase.Night;

            for (var i = 0; i < _itemsToRespawn.Count; i++)
            {
                var item = _itemsToRespawn[i];

                _respawnTimers.Remove(item);

                if (item == null)
                {
                    continue;
                }

                item.Respawn(isNight);
            }
        }
    }
}
