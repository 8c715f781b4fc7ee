/*
 * Binds the mini talk view and message config as inspector-set instances, one shared
 * MiniTalkService, and MiniTalkHungerPresenter under its interfaces only.
 */
using Presentation;
using UnityEngine;
using View;
using Zenject;

namespace Domain
{                                                   //미니 톡 몬스터 먹이주기 및 각종 미니톡 메세지
    [System.Serializable]
    public sealed class TalkInstaller : Installer
    {
        [SerializeField] private MiniTalkView _miniTalkView;
        [SerializeField] private MiniTalkMessageConfig _miniTalkMessageConfig;

        public override void InstallBindings()                      //미니톡 서비스, 퍼센테이터, view, config 바인딩
        {
            Container.Bind<MiniTalkView>().FromInstance(_miniTalkView).AsSingle();
            Container.Bind<MiniTalkMessageConfig>().FromInstance(_miniTalkMessageConfig).AsSingle();
            Container.Bind<MiniTalkService>().AsSingle();
            // BindInterfacesTo exposes the presenter through the interfaces it implements, not
            // through its concrete type.
            Container.BindInterfacesTo<MiniTalkHungerPresenter>().AsSingle();
        }
    }
}
