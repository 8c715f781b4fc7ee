/*
 * Zenject installer for the game-cycle scene layer. It registers the cycle config and the scene
 * views as singletons from inspector references, and lets the container build the resource usage
 * model, pause service and three presenters. The presenters are wired to the views, config and
 * models through constructor injection.
 */
using Model;
using Presentation;
using System;
using UnityEngine;
using View;
using Zenject;

namespace Domain
{
    /// <summary>
    /// Serializable so Unity can store and edit these fields when the installer is held as a field
    /// of a serialized object; as a plain Installer it is not a component itself.
    /// </summary>
    [Serializable]
    public sealed class GameCycleInstaller : Installer
    {
        [SerializeField] private GameCycleConfig _gameCycleConfig;
        [Header("Views")]
        [SerializeField] private HeartDecorationView _heartDecorationView;
        [Header("Dialogue")]
        [SerializeField] private DialogueView _dialogueView;
        [Header("Ending")]
        [SerializeField] private EndingView _endingView;
        [Header("Lore Card Reward")]
        [SerializeField] private LoreCardRewardView _loreCardRewardView;

        public override void InstallBindings()
        {
            Container.Bind<GameCycleConfig>()
                .FromInstance(_gameCycleConfig)
                .AsSingle();
            // No instance is given, so the container constructs one on first request and shares it
            // with every consumer.
            Container.Bind<ResourceUsageModel>().AsSingle();
            Container.Bind<GamePauseService>().AsSingle();

            Container.Bind<HeartDecorationView>()
                .FromInstance(_heartDecorationView)
                .AsSingle();
            Container.Bind<DialogueView>()
                .FromInstance(_dialogueView)
                .AsSingle();
            // BindInterfacesTo exposes only the interfaces DialoguePresenter implements, so
            // nothing can inject the concrete presenter type.
            Container.BindInterfacesTo<DialoguePresenter>().AsSingle();
            // The ending view is registered under its interface, so consumers depend on
            // IGameEndingView and not on the concrete EndingView.
            Container.Bind<IGameEndingView>()
                .FromInstance(_endingView)
                .AsSingle();
            Container.BindInterfacesTo<GameCyclePresenter>().AsSingle();
            Container.Bind<LoreCardRewardView>()
                .FromInstance(_loreCardRewardView)
                .AsSingle();
            Container.BindInterfacesTo<LoreCardRewardPresenter>().AsSingle();
        }
    }
}
