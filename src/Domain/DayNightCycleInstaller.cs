/*
 * Registers the day-night cycle with Zenject. The config, clock view and lighting view set in the
 * inspector are bound as instances, one GameTimeModel serves both time interfaces, and
 * DayNightCyclePresenter is bound under its interfaces.
 */
using Config;
using Model;
using Presentation;
using UnityEngine;
using View;
using Zenject;

namespace Domain
{
    [System.Serializable]
    public sealed class DayNightCycleInstaller : Installer     //낮밤 바인딩
    {                           
        [SerializeField] private DayNightCycleConfig _config;       //게임 시간 config
        [SerializeField] private TimeOfDayClockView _clockView;
        [SerializeField] private DayNightLightingView _lightingView;    //낮밤 라이팅

        public override void InstallBindings()
        {
            Container.Bind<DayNightCycleConfig>().FromInstance(_config);           
            // CreateSettings is called once at install, so _config must be assigned in the
            // inspector before this runs.
            Container.Bind<GameTimeSettings>().FromInstance(_config.CreateSettings());
            Container.Bind<GameTimeModel>().AsSingle();
            // FromResolve makes both interfaces return the single GameTimeModel, so code that
            // writes time and code that reads it share one clock.
            Container.Bind<IGameTime>().To<GameTimeModel>().FromResolve();
            Container.Bind<IReadOnlyGameTime>().To<GameTimeModel>().FromResolve();
            Container.Bind<TimeOfDayClockView>().FromInstance(_clockView);
            Container.Bind<DayNightLightingView>().FromInstance(_lightingView);
            Container.BindInterfacesTo<DayNightCyclePresenter>().AsSingle();
        }
    }
}
