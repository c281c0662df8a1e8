using RALVALOR.Core.AutoPlay;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.CutScenes.Intro;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Models.GlobalFireControl;
using RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Run;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Models.Timeline;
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
            container.Bind<BuildingDefinitions>().FromMethod(context => context.Container.Resolve<Balancing>().Buildings).AsSingle();
            container.Bind<MonumentDefinition>().FromMethod(context => context.Container.Resolve<Balancing>().Monument).AsSingle();
            container.Bind<BuildingsModifiers>().FromMethod(context => context.Container.Resolve<Modifiers>().Buildings).AsSingle();
            container.BindInterfacesAndSelfTo<BuildingFactory>().AsSingle();
            container.BindInterfacesAndSelfTo<BuildingService>().AsSingle();
            container.BindInterfacesAndSelfTo<BuildingToPlaceService>().AsSingle();
            container.BindInterfacesAndSelfTo<PlaceBuildingService>().AsSingle();
            container.BindInterfacesAndSelfTo<SelectedBuildingService>().AsSingle();
            container.BindInterfacesAndSelfTo<TheFireService>().AsSingle();
            container.BindInterfacesAndSelfTo<BuildingUpgradeService>().AsSingle();
            container.BindInterfacesAndSelfTo<ResourceDeductionOverTimeService>().AsSingle();
            container.BindInterfacesAndSelfTo<MedicineDistributionService>().AsSingle();
            container.BindInterfacesAndSelfTo<NightHornService>().AsSingle();
            container.BindInterfacesAndSelfTo<NightHornAutomationService>().AsSingle();
            container.BindInterfacesAndSelfTo<GlobalFireControlService>().AsSingle();
            container.BindInterfacesAndSelfTo<GlobalShouldKillLocustHivesControlService>().AsSingle();
            container.BindInterfacesAndSelfTo<EclipseRitualService>().AsSingle();
            container.BindInterfacesAndSelfTo<MonumentService>().AsSingle();
            container.BindInterfacesAndSelfTo<ResourceAccountService>().AsSingle();

            // Journeys, caravans, trade routes, perks, spiritual upgrades, starting choices and philosophies

            // Events, notifications and disasters
        }
    }
}
