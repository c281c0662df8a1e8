using RALVALOR.Core.AutoPlay;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.CutScenes.Intro;
using RALVALOR.Core.Models.Game;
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
            container.Bind<Models.Tribe.TribeModifiers>().AsSingle();
            container.Bind<Models.Cohesion.CohesionModifiers>().AsSingle();
            container.Bind<Models.Tribe.TribeBalancing>()
                .FromMethod(context => context.Container.Resolve<Balancings.Balancing>().Tribe).AsSingle();
            container.BindInterfacesAndSelfTo<Models.Agents.AgentService>().AsSingle();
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

            // Journeys, caravans, trade routes, perks, spiritual upgrades, starting choices and philosophies

            // Events, notifications and disasters
        }
    }
}
