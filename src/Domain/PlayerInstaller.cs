/*
 * Zenject installer for everything the player needs. It binds the player config and the scene
 * views from the inspector and exposes one Input System reader through four input interfaces. It
 * lets the container build the form, hunger, stats, facing, weapon, quick-slot and surface models,
 * plus the item effect service. The presenters bound by interface then take these through
 * constructor injection and connect input, models and views for movement, form switching, hunger,
 * item use, weapon visuals, attacks and footsteps.
 */
using Model;
using Presentation;
using UnityEngine;
using View;
using Zenject;

namespace Domain
{
    [System.Serializable]
    public sealed class PlayerInstaller : Installer
    {
        [Header("Movement")]
        [SerializeField] private PlayerConfig _config;
        [SerializeField] private PlayerMovementView _movementView;

        [Header("Form")]
        [SerializeField] private PlayerFormView _formView;

        [Header("Hunger")]
        [SerializeField] private HungerView _hungerView;

        [Header("Weapon")]
        [SerializeField] private PlayerWeaponView _weaponView;

        [Header("Attack")]
        [SerializeField] private PlayerMeleeAttackView _meleeAttackView;

        public override void InstallBindings()
        {
            Container.Bind<PlayerConfig>()
                .FromInstance(_config)
                .AsSingle();
            // The movement view is exposed only as IPlayerMovementView, so consumers cannot inject
            // it as PlayerMovementView.
            Container.Bind<IPlayerMovementView>()
                .FromInstance(_movementView)
                .AsSingle();
            Container.Bind<PlayerFormView>()
                .FromInstance(_formView)
                .AsSingle();
            Container.Bind<HungerView>()
                .FromInstance(_hungerView)
                .AsSingle();
            Container.Bind<PlayerWeaponView>()
                .FromInstance(_weaponView)
                .AsSingle();
            Container.Bind<PlayerMeleeAttackView>()
                .FromInstance(_meleeAttackView)
                .AsSingle();

            // One shared input reader is built here, and the four bindings below resolve to this
            // same instance.
            Container.Bind<InputSystemPlayerInput>()
                .AsSingle();

            // FromResolve returns the InputSystemPlayerInput singleton instead of making a new
            // reader per interface, so every input interface sees the same state.
            Container.Bind<IPlayerMoveInput>()
                .To<InputSystemPlayerInput>()
                .FromResolve();

            Container.Bind<IPlayerInteractInput>()
                .To<InputSystemPlayerInput>()
                .FromResolve();

            Container.Bind<IPlayerInventoryInput>()
                .To<InputSystemPlayerInput>()
                .FromResolve();
            
            Container.Bind<IPlayerCombatInput>()
                .To<InputSystemPlayerInput>()
                .FromResolve();

            // Each model is a container-built singleton, so every presenter injecting the same
            // model type shares one state.
            Container.Bind<PlayerFormModel>()
                .AsSingle();
            Container.Bind<PlayerHungerModel>()
                .AsSingle();
            Container.Bind<PlayerStatsModel>()
                .AsSingle();
            Container.Bind<PlayerFacingModel>()
                .AsSingle();
            Container.Bind<PlayerWeaponModel>()
                .AsSingle();
            Container.Bind<QuickSlotSelectionModel>()
                .AsSingle();
            Container.Bind<ItemEffectApplyService>()
                .AsSingle();

            // Presenters are bound only through their interfaces, so the container can reach them
            // by those interfaces, while no class can inject them by concrete type.
            Container.BindInterfacesTo<PlayerInputLifecyclePresenter>()
                .AsSingle();
            Container.BindInterfacesTo<PlayerFormDayPhasePresenter>()
                .AsSingle();
            Container.BindInterfacesTo<PlayerFormVisualPresenter>()
                .AsSingle();
            Container.BindInterfacesTo<PlayerMovementPresenter>()
                .AsSingle();
            Container.BindInterfacesTo<HungerPresenter>()
                .AsSingle();
            Container.BindInterfacesTo<PlayerStatsPresenter>()
                .AsSingle();
            Container.BindInterfacesTo<QuickSlotSelectionPresenter>()
                .AsSingle();
            Container.BindInterfacesTo<UseSelectedItemPresenter>()
                .AsSingle();
            Container.BindInterfacesTo<PlayerWeaponVisualPresenter>()
                .AsSingle();
            Container.BindInterfacesTo<PlayerAttackPresenter>()
                .AsSingle();
            
            // Bound as a plain singleton so the surface presenter and footstep presenter below can
            // share one surface state.
            Container.Bind<PlayerSurfaceModel>().AsSingle();

            // FromComponentInHierarchy searches the scene for a PlayerFootstepAnimationEventView
            // component instead of using an inspector reference, so that component must be present
            // in the scene hierarchy.
            Container
                .Bind<IPlayerFootstepEventView>()
                .To<PlayerFootstepAnimationEventView>()
                .FromComponentInHierarchy()
                .AsSingle();

            // Found the same way as the footstep view, so a PlayerSurfaceDetectorView component
            // must also be in the scene hierarchy.
            Container
                .Bind<IPlayerSurfaceDetectorView>()
                .To<PlayerSurfaceDetectorView>()
                .FromComponentInHierarchy()
                .AsSingle();

            Container.BindInterfacesTo<PlayerSurfacePresenter>().AsSingle();
            Container.BindInterfacesTo<PlayerFootstepPresenter>().AsSingle();
        }
    }
}
