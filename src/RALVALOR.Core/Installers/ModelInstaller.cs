using RALVALOR.Core.AutoPlay;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.CutScenes.Intro;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Philosophies;
using RALVALOR.Core.Models.Run;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.StartingChoices;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Models.Timeline;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Models.Tutorials;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Persistence.Autosave;
using RALVALOR.Core.Telemetry;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using Zenject;

namespace RALVALOR.Core.Installers
{
    /// <summary>
    /// Binds the game model of a run, for the main scene.
    /// </summary>
    public static class ModelInstaller
    {
        public static void Install(DiContainer container)
        {
            // Time, the run and saving
            container.BindInterfacesAndSelfTo<TickService>().AsSingle();
            container.BindInterfacesAndSelfTo<RunService>().AsSingle();
            container.BindInterfacesAndSelfTo<UIElementService>().AsSingle();
            container.BindInterfacesAndSelfTo<GameService>().AsSingle();
            container.BindInterfacesAndSelfTo<GameStatsService>().AsSingle();
            container.BindInterfacesAndSelfTo<ActService>().AsSingle();
            container.BindInterfacesAndSelfTo<TierService>().AsSingle();
            container.BindInterfacesAndSelfTo<TimelineService>().AsSingle();
            container.BindInterfacesAndSelfTo<TutorialsService>().AsSingle();
            container.BindInterfacesAndSelfTo<UIHighlightService>().AsSingle();
            container.BindInterfacesAndSelfTo<MapModeService>().AsSingle();
            container.BindInterfacesAndSelfTo<PositionService>().AsSingle();
            container.BindInterfacesAndSelfTo<CameraRepositionService>().AsSingle();
            container.BindInterfacesAndSelfTo<IntroCutSceneService>().AsSingle();
            container.BindInterfacesAndSelfTo<WorldService>().AsSingle();
            container.BindInterfacesAndSelfTo<AutoPlayService>().AsSingle();
            container.BindInterfacesAndSelfTo<WorldSaveGameService>().AsSingle();
            container.BindInterfacesAndSelfTo<SaveGamePersistenceService>().AsSingle();
            container.BindInterfacesAndSelfTo<AutoSaveService>().AsSingle();
            container.BindInterfacesAndSelfTo<MainSceneTelemetryService>().AsSingle();

            // The map, tiles and the world they hold

            // The tribe, its members, animals and factions

            // Buildings, resources, upgrades and the monument

            // Journeys, caravans, trade routes, perks, spiritual upgrades, starting choices and philosophies
            container.BindInterfacesAndSelfTo<PerkService>().AsSingle();
            container.BindInterfacesAndSelfTo<JourneyService>().AsSingle();
            container.BindInterfacesAndSelfTo<SelectedJourneyService>().AsSingle();
            container.BindInterfacesAndSelfTo<CaravanService>().AsSingle();
            container.BindInterfacesAndSelfTo<SelectedCaravanService>().AsSingle();
            container.BindInterfacesAndSelfTo<TradeRouteService>().AsSingle();
            container.BindInterfacesAndSelfTo<SelectedTradeRouteService>().AsSingle();
            container.BindInterfacesAndSelfTo<SpiritualUpgradesService>().AsSingle();
            container.BindInterfacesAndSelfTo<StartingChoiceService>().AsSingle();
            container.BindInterfacesAndSelfTo<PhilosophyService>().AsSingle();

            // Events, notifications and disasters
        }
    }
}
