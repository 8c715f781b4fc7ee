/*
 * Opens the crafting panel when interact is pressed while the player is inside a crafting
 * station's area, and closes it once the player has left every station. Station enter and exit
 * events maintain a current-station field, which Tick checks each frame together with the panel's
 * visibility.
 */
using Model;
using View;
using Zenject;

namespace Presentation
{
    public sealed class CraftingStationInteractionPresenter : IInitializable, ITickable, System.IDisposable
    {
        private readonly CraftingPanelView _craftingPanelView;
        private readonly CraftingStationView[] _stations;
        private readonly IPlayerInteractInput _input;

        /// <summary>
        /// The last station entered; on leaving it, this falls back to another station that still
        /// holds the player, or to null.
        /// </summary>
        private CraftingStationView _currentStation;

        public CraftingStationInteractionPresenter(
            CraftingPanelView craftingPanelView,
            CraftingStationView[] stations,
            IPlayerInteractInput input)
        {
            _craftingPanelView = craftingPanelView;
            _stations = stations;
            _input = input;
        }

        public void Initialize()
        {
            _craftingPanelView.HidePanelInstantSilently();

            for (var i = 0; i < _stations.Length; i++)
            {
                _stations[i].PlayerEntered += OnPlayerEnteredStation;
                _stations[i].PlayerExited += OnPlayerExitedStation;
            }
        }

        public void Tick()
        {
            if (!_input.InteractPressed)
            {
                return;
            }

            if (_currentStation == null)
            {
                return;
            }

            // The station must also still report the player inside.
            if (!_currentStation.HasPlayerInside)
            {
                return;
            }

            // Pressing interact while the panel is already open does nothing here.
            if (_craftingPanelView.IsPanelVisible)
            {
                return;
            }

            _craftingPanelView.OpenPanel();
        }

        public void Dispose()
        {
            for (var i = 0; i < _stations.Length; i++)
            {
                _stations[i].PlayerEntered -= OnPlayerEnteredStation;
                _stations[i].PlayerExited -= OnPlayerExitedStation;
            }
        }

        private void OnPlayerEnteredStation(CraftingStationView station)
        {
            _currentStation = station;
        }

        private void OnPlayerExitedStation(CraftingStationView station)
        {
            // Leaving a station that is not current is ignored; e.g. entering A, then an
            // overlapping B, then leaving A keeps B.
            if (_currentStation != station)
            {
                return;
            }

            // With overlapping stations the player may still be inside another; the first such
            // station in array order becomes current.
            _currentStation = FindStationWithPlayerInside();

            if (_currentStation == null)
            {
                _craftingPanelView.ClosePanel();
            }
        }

        private CraftingStationView FindStationWithPlayerInside()
        {
            for (var i = 0; i < _stations.Length; i++)
            {
                if (_stations[i].HasPlayerInside)
                {
                    return _stations[i];
                }
            }

            return null;
        }
    }
}
