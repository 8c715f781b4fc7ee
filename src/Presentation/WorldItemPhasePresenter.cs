/*
 * Switches world items between their day and night look. Initialize subscribes to phase changes
 * and to new registrations, then refreshes every registered item. Each phase change refreshes all
 * items again, and a newly registered item is refreshed on its own; Dispose unsubscribes from both
 * events.
 */
using View;
using Model;
using Zenject;

namespace Presentation
{
    public sealed class WorldItemPhasePresenter : IInitializable, System.IDisposable
    {
        private readonly WorldItemRegistry _registry;
        private readonly IReadOnlyGameTime _gameTime;

        public WorldItemPhasePresenter(
            WorldItemRegistry registry,
            IReadOnlyGameTime gameTime)
        {
            _registry = registry;
            _gameTime = gameTime;
        }

        public void Initialize()
        {
            _gameTime.PhaseChanged += OnPhaseChanged;
            _registry.ItemRegistered += OnItemRegistered;

            RefreshAllItems();
        }

        public void Dispose()
        {
            _gameTime.PhaseChanged -= OnPhaseChanged;
            _registry.ItemRegistered -= OnItemRegistered;
        }

        private void OnPhaseChanged(DayPhase phase)
        {
            RefreshAllItems();
        }

        private void OnItemRegistered(WorldItemView item)
        {
            RefreshItem(item);
        }

        private void RefreshAllItems()
        {
            foreach (var item in _registry.Items)
            {
                RefreshItem(item);
            }
        }

        private void RefreshItem(WorldItemView item)
        {
            if (item == null)
            {
                return;
            }

            // Inactive items are skipped; WorldItemRespawnPresenter passes the current phase when
            // it brings an item back, so a hidden item does not rely on this refresh.
            if (!item.gameObject.activeInHierarchy)
            {
                return;
            }

            // Any phase other than Night is shown as day.
            var isNight = _gameTime.Phase == DayPhase.Night;

            item.ApplyPhase(isNight);
        }
    }
}
