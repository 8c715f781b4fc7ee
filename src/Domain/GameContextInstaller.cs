/*
 * Scene-level Zenject installer that runs twelve inspector-populated sub-installers into its own
 * container in a fixed order. Each goes through the Install extension, which injects the
 * sub-installer before calling its InstallBindings. The sub-installers are plain serializable
 * classes, so their fields are edited on this component.
 */
using UnityEngine;
using Zenject;

namespace Domain
{
    public sealed class GameContextInstaller : MonoInstaller
    {
        [SerializeField]
        private CameraInstaller _cameraInstaller;
        [SerializeField]
        private UIInstaller _uiInstaller;
        [SerializeField]
        private PlayerInstaller _playerInstaller;
        [SerializeField]
        private DepthSortInstaller _depthSortInstaller;
        [SerializeField]
        private InventoryInstaller _inventoryInstaller;
        [SerializeField]
        private ItemInstaller _itemInstaller;
        [SerializeField]
        private DayNightCycleInstaller _dayNightCycleInstaller;
        [SerializeField]
        private CraftingInstaller _craftingInstaller;
        [SerializeField]
        private HeartInstaller _heartInstaller;
        [SerializeField]
        private EnemyInstaller _enemyInstaller;
        [SerializeField]
        private GameCycleInstaller _gameCycleInstaller;
        [SerializeField]
        private TalkInstaller _talkInstaller;

        public override void InstallBindings()
        {
            // Each Install call injects and runs one sub-installer, then returns the container so
            // the calls can chain. Reordering the chain changes the order in which bindings are
            // added.
            Container
                .Install(_cameraInstaller)
                .Install(_depthSortInstaller)
                .Install(_uiInstaller)
                .Install(_talkInstaller)
                .Install(_playerInstaller)
                .Install(_inventoryInstaller)
                .Install(_itemInstaller)
                .Install(_dayNightCycleInstaller)
                .Install(_craftingInstaller)
                .Install(_heartInstaller)
                .Install(_enemyInstaller)
                .Install(_gameCycleInstaller);
        }
    }
}
