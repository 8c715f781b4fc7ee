/*
 * Registers the scene camera, the follow config asset and a follow target view as container
 * singletons, then binds CameraFollowPresenter by every interface it implements, so consumers
 * receive it only through those interfaces.
 */
using System;
using UnityEngine;
using Zenject;
using Model;
using View;
using Presentation;

namespace Domain
{
    [Serializable]
    public class CameraInstaller : Installer
    {
        [SerializeField]
        private Camera _movementCamera;

        [SerializeField]
        private CameraFollowConfig _cameraFollowConfig;

        [SerializeField]
        private CameraFollowTargetView _cameraFollowTarget;

        public override void InstallBindings()
        {
            Container.BindInstance(_movementCamera).AsSingle();
            Container.BindInstance(_cameraFollowConfig).AsSingle();

            // Bound through the interface, so consumers depend on ICameraFollowTarget rather than
            // on the view type.
            Container.Bind<ICameraFollowTarget>()
                .FromInstance(_cameraFollowTarget)
                .AsSingle();

            Container.BindInterfacesTo<CameraFollowPresenter>()
                .AsSingle();
        }
    }
}
