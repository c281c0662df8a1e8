/*
 * Registers the run's model services with a Zenject container. Almost every service is bound with
 * BindInterfacesAndSelfTo and AsSingle, so one instance per container answers both for its class
 * and for each interface it implements, and callers of a shared interface see the same state. The
 * balancing, monument and modifier sections are bound through methods that resolve the whole
 * Balancing or Modifiers object and hand out one part of it, so those objects must be resolvable
 * from the same container. Services are built when first resolved, with their constructor
 * dependencies built first; only the building area service is marked to be built at startup.
 */
using RALVALOR.Core.AutoPlay;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Area;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.CutScenes.Intro;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.FX;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Models.GlobalFireControl;
using RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl;
using RALVALOR.Core.Models.Graphics;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Locust.Selection;
using RALVALOR.Core.Models.MacroTiles;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.Models.Messages.Notifications;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Philosophies;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Quadrants.Focusing;
using RALVALOR.Core.Models.ResourceClusters;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Run;
using RALVALOR.Core.Models.Sectors;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.StartingChoices;
using RALVALOR.Core.Models.StayOutOfWater;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Models.TileDecorations;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Timeline;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Models.Tutorials;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Persistence.Autosave;
using RALVALOR.Core.Telemetry;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using Zenject;

namespace RALVALOR.Core.Installers
{
    /// <summary>
    /// Binds the game model of a run, for the main scene.
    /// </summary>
    public static class ModelInstaller
    {
        /// <summary>
        /// Expects to run once per container: a second call would bind each type again, and
        /// resolving a contract that has two bindings fails.
        /// </summary>
        public static void Install(DiContainer container)
        {
            // Time, the run and saving
            container.BindInterfacesAndSelfTo<TickService>().AsSingle();
            // Besides the class and its interfaces, this binding hooks the instance into Zenject's
            // startup, tick and teardown calls whenever it implements IInitializable, ITickable or
            // IDisposable, so such services are resolved when the scene starts even if nothing
            // injects them.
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
            // Shared through ICameraRepositionService as well, so every subscriber of
            // OnRepositionedAsObservable receives each RepositionSlow request, whoever calls it.
            container.BindInterfacesAndSelfTo<CameraRepositionService>().AsSingle();
            container.BindInterfacesAndSelfTo<IntroCutSceneService>().AsSingle();
            container.BindInterfacesAndSelfTo<WorldService>().AsSingle();
            container.BindInterfacesAndSelfTo<AutoPlayService>().AsSingle();
            container.BindInterfacesAndSelfTo<WorldSaveGameService>().AsSingle();
            container.BindInterfacesAndSelfTo<SaveGamePersistenceService>().AsSingle();
            container.BindInterfacesAndSelfTo<AutoSaveService>().AsSingle();
            container.BindInterfacesAndSelfTo<MainSceneTelemetryService>().AsSingle();

            // The map, tiles and the world they hold
            container.Bind<GrowingResourcesBalancing>().FromMethod(context => context.Container.Resolve<Balancing>().Map.GrowingResources).AsSingle();
            // FromMethod with AsSingle runs the lambda once, on first request, and then hands out
            // the same section object; Balancing must already be bound when that request comes.
            container.Bind<QuadrantsBalancing>().FromMethod(context => context.Container.Resolve<Balancing>().Map.Quadrants).AsSingle();
            // Construction follows dependencies, not the order of these lines: resolving one
            // service first builds each service its constructor takes, and a cycle between
            // constructors makes resolution fail.
            container.BindInterfacesAndSelfTo<MapShapeService>().AsSingle();
            container.BindInterfacesAndSelfTo<TileService>().AsSingle();
            container.BindInterfacesAndSelfTo<TileExplorationService>().AsSingle();
            container.BindInterfacesAndSelfTo<SectorExplorationService>().AsSingle();
            container.BindInterfacesAndSelfTo<ResourceClusterService>().AsSingle();
            container.BindInterfacesAndSelfTo<QuadrantService>().AsSingle();
            container.BindInterfacesAndSelfTo<CurrentQuadrantService>().AsSingle();
            container.BindInterfacesAndSelfTo<QuadrantFocusService>().AsSingle();
            container.BindInterfacesAndSelfTo<MacroTileService>().AsSingle();
            container.BindInterfacesAndSelfTo<DecorationService>().AsSingle();
            container.BindInterfacesAndSelfTo<WaterService>().AsSingle();
            container.BindInterfacesAndSelfTo<StayOutOfWaterService>().AsSingle();
            container.BindInterfacesAndSelfTo<WeatherService>().AsSingle();
            container.BindInterfacesAndSelfTo<SunlightService>().AsSingle();
            container.BindInterfacesAndSelfTo<LightService>().AsSingle();
            container.BindInterfacesAndSelfTo<GraphicsProfilesService>().AsSingle();
            container.BindInterfacesAndSelfTo<LightningService>().AsSingle();
            container.BindInterfacesAndSelfTo<ShadowFogService>().AsSingle();
            container.BindInterfacesAndSelfTo<ShadowTentacleService>().AsSingle();

            // The tribe, its members, animals and factions
            container.Bind<Models.Tribe.TribeModifiers>().AsSingle();
            // Plain Bind registers only the concrete class, so these modifiers can be injected by
            // their own type but not through any interface they implement.
            container.Bind<Models.Cohesion.CohesionModifiers>().AsSingle();
            // Balancings.Balancing names the same type that the map sections resolve, so the tribe
            // section is read from that one shared Balancing and cached after its first request.
            container.Bind<Models.Tribe.TribeBalancing>()
                .FromMethod(context => context.Container.Resolve<Balancings.Balancing>().Tribe).AsSingle();
            // Types from namespaces without a using directive are written relative to
            // RALVALOR.Core, which the enclosing namespace makes visible.
            container.BindInterfacesAndSelfTo<Models.Agents.AgentService>().AsSingle();
            // BehaviourTree.AgentBehaviourTree sits in the same namespace as the BehaviourStep and
            // BehaviourType enums.
            container.BindInterfacesAndSelfTo<BehaviourTree.AgentBehaviourTree>().AsSingle();
            container.BindInterfacesAndSelfTo<AgentBehaviour.StopAgentInteractions.StopInteractionsService>().AsSingle();
            container.BindInterfacesAndSelfTo<AgentBehaviour.Interactions.AgentInteractionService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Agents.AgentStatsService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Agents.SelectedAgentService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Death.DeathService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Tribe.Fear.TribeFearService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Tribe.Discontent.TribeDiscontentService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Tribe.Stability.StabilityService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Tribe.Tolerance.ToleranceService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Tribe.Panic.TribePanicService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Tribe.Riot.TribeRiotService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Tribe.InfluenceGain.InfluenceGainService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Tribe.Growth.TribeGrowthService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Factions.FactionService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Cohesion.CohesionService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.InnerConflict.InnerConflictService>().AsSingle();
            container.BindInterfacesAndSelfTo<Models.Animals.AnimalService>().AsSingle();

            // Buildings, resources, upgrades and the monument
            container.Bind<BuildingDefinitions>().FromMethod(context => context.Container.Resolve<Balancing>().Buildings).AsSingle();
            // The monument definition comes out of the same cached Balancing, and every consumer
            // gets the one instance the lambda returned on first request.
            container.Bind<MonumentDefinition>().FromMethod(context => context.Container.Resolve<Balancing>().Monument).AsSingle();
            // Reads from Modifiers rather than Balancing, so that object has to be bound in the
            // same container before the building modifiers are first requested.
            container.Bind<BuildingsModifiers>().FromMethod(context => context.Container.Resolve<Modifiers>().Buildings).AsSingle();
            container.BindInterfacesAndSelfTo<BuildingFactory>().AsSingle();
            container.BindInterfacesAndSelfTo<BuildingService>().AsSingle();
            container.BindInterfacesAndSelfTo<BuildingToPlaceService>().AsSingle();
            container.BindInterfacesAndSelfTo<PlaceBuildingService>().AsSingle();
            container.BindInterfacesAndSelfTo<SelectedBuildingService>().AsSingle();
            // NonLazy has the container build this service, together with its dependencies, as
            // soon as the container starts, so whatever its constructor sets up is in place from
            // the start rather than on first use.
            container.BindInterfacesAndSelfTo<BuildingAreaService>().AsSingle().NonLazy();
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
            container.BindInterfacesAndSelfTo<PerkService>().AsSingle();
            // Perks are bound before journeys here, but a service that takes another in its
            // constructor is still built after that other service, whatever the line order.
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
            container.BindInterfacesAndSelfTo<NotificationService>().AsSingle();
            container.BindInterfacesAndSelfTo<EventService>().AsSingle();
            container.BindInterfacesAndSelfTo<LocustHiveService>().AsSingle();
            container.BindInterfacesAndSelfTo<SelectedLocustHiveService>().AsSingle();
            // Built when first resolved, like the other services here; the services its
            // constructor takes are built before it.
            container.BindInterfacesAndSelfTo<DisasterService>().AsSingle();
        }
    }
}
