/*
 * Registers the game's UI with the Zenject container, using inspector fields that hold UI Toolkit
 * templates (VisualTreeAsset), scene objects and prefabs. InstallBindings first adds the base
 * installer's bindings. BindControllers then pairs controller types with templates through
 * BindController and sets their scope, and registers intents, sub-controllers, view factories and
 * scene objects directly on the container. BindUiViewFactories pairs view types with their row or
 * item templates. Most controllers are single and non-lazy, so the container builds them when it
 * starts rather than on first request.
 */
using NaughtyAttributes;
using RALVALOR.Game.UI;
using RALVALOR.Game.UI.AgentsStage;
using RALVALOR.Game.UI.AgentsWindow;
using RALVALOR.Game.UI.Agents;
using RALVALOR.Game.UI.Agents.AgentOpinions;
using RALVALOR.Game.UI.Agents.Cards;
using RALVALOR.Game.UI.Agents.Slots;
using RALVALOR.Game.UI.BuildingUpgrades;
using RALVALOR.Game.UI.Buildings;
using RALVALOR.Game.UI.CheatWindow;
using RALVALOR.Game.UI.Cohesion;
using RALVALOR.Game.UI.Cohesion.Factions;
using RALVALOR.Game.UI.Cohesion.InnerConflicts;
using RALVALOR.Game.UI.CurrentAct;
using RALVALOR.Game.UI.CutScenes.Intro;
using RALVALOR.Game.UI.Controllers;
using RALVALOR.Game.UI.DebugWindow;
using RALVALOR.Game.UI.DisasterPanelController;
using RALVALOR.Game.UI.EventWindow;
using RALVALOR.Game.UI.FakeWorld;
using RALVALOR.Game.UI.GamePreferences;
using RALVALOR.Game.UI.JourneyWindow;
using RALVALOR.Game.UI.JourneyWindow.Explorers;
using RALVALOR.Game.UI.JourneyWindow.Inventory;
using RALVALOR.Game.UI.JourneyWindow.Loadout.Destinations;
using RALVALOR.Game.UI.JourneyWindow.RewardsSplash.Rewards;
using RALVALOR.Game.UI.LoadingScreen;
using RALVALOR.Game.UI.MainControlBar;
using RALVALOR.Game.UI.MainControlBar.Timeline;
using RALVALOR.Game.UI.MapModes;
using RALVALOR.Game.UI.Notifications;
using RALVALOR.Game.UI.Notifications.Notification;
using RALVALOR.Game.UI.Philosophies;
using RALVALOR.Game.UI.Quadrants;
using RALVALOR.Game.UI.ResourcesBar;
using RALVALOR.Game.UI.ResultWindow;
using RALVALOR.Game.UI.ResultWindowDisclaimer;
using RALVALOR.Game.UI.SaveGameOverlay;
using RALVALOR.Game.UI.SelectedAgent;
using RALVALOR.Game.UI.SelectedBuilding.Agents;
using RALVALOR.Game.UI.SelectedBuilding;
using RALVALOR.Game.UI.SelectedBuilding.SelectAgent;
using RALVALOR.Game.UI.SelectedCaravan;
using RALVALOR.Game.UI.SelectedTradeRoute.Passengers;
using RALVALOR.Game.UI.SelectedTradeRoute;
using RALVALOR.Game.UI.SelectedLocustHive;
using RALVALOR.Game.UI.SendOutpostCaravan;
using RALVALOR.Game.UI.SpeedControlBar;
using RALVALOR.Game.UI.SpiritualUpgrades.ChooseUpgrade;
using RALVALOR.Game.UI.SpiritualUpgrades;
using RALVALOR.Game.UI.StartingChoice;
using RALVALOR.Game.UI.Tribe.Stability;
using RALVALOR.Game.UI.Tribe.Tolerance;
using RALVALOR.Game.UI.Tribe;
using RALVALOR.Game.UI.TimeBar;
using RALVALOR.Game.UI.Tutorial;
using RALVALOR.Core;
using RALVALOR.Core.Models.Backgrounds;
using UnityEngine;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.Configuration
{
    /// <summary>
    /// BindController and BindViewFactory, used below, are inherited from UIInstallerBase, and its
    /// InstallBindings runs before this class adds its own bindings.
    /// </summary>
    public class UIInstaller : UIInstallerBase
    {
        [Header("The Tribe")]
        [SerializeField] private VisualTreeAsset tribeWindow;

        /// <summary>
        /// Three event window templates, one per size; each goes to its own controller type, which
        /// is bound as transient.
        /// </summary>
        [Header("Events")]
        [SerializeField] private VisualTreeAsset eventWindowSmall;
        [SerializeField] private VisualTreeAsset eventWindowMedium;
        [SerializeField] private VisualTreeAsset eventWindowFullScreen;
        
        [Header("Result Window")]
        [SerializeField] private VisualTreeAsset resultWindow;
        /// <summary>
        /// Stat row template: it is bound to ResultStatView in BindUiViewFactories, not to a
        /// controller.
        /// </summary>
        [SerializeField] private VisualTreeAsset resultWindowStat;
        /// <summary>
        /// Has its own single non-lazy controller, separate from the result window's.
        /// </summary>
        [SerializeField] private VisualTreeAsset resultWindowDisclaimer;
        
        [Header("Game Preferences")]
        [SerializeField] private VisualTreeAsset gamePreferences;
        
        // Resource Window
        [Header("Resources Bar")] 
        [SerializeField] private VisualTreeAsset resourcesBar;
        
        [Header("Main Control Bar")]
        [SerializeField] private VisualTreeAsset mainControlBar;

        /// <summary>
        /// Both timeline templates are used only by view factories, for TimelineDayView and
        /// TimelineDayEntryView; no timeline controller is bound here.
        /// </summary>
        [Header("Timeline")] 
        [SerializeField] private VisualTreeAsset timelineDay;
        [SerializeField] private VisualTreeAsset timelineDayEntry;

        [Header("Time Bar")]
        [SerializeField] private VisualTreeAsset timeBar;

        [Header("Speed Control Bar")]
        [SerializeField] private VisualTreeAsset speedControlBar;
        
        [Header("Notifications")]
        [SerializeField] private VisualTreeAsset notifications;
        /// <summary>
        /// Single-entry template for NotificationView; the plural notifications field is
        /// NotificationController's template.
        /// </summary>
        [SerializeField] private VisualTreeAsset notification;

        [Header("Groups Window")]
        [SerializeField] private VisualTreeAsset groupsWindowComingSoon;
        [SerializeField] private VisualTreeAsset groupType;
        [SerializeField] private VisualTreeAsset group;
        
        [Header("Agents Window")]
        [SerializeField] private VisualTreeAsset agentsWindow;
        
        [Header("Selected Agent")]
        [SerializeField] private VisualTreeAsset selectedAgent;
        /// <summary>
        /// Used by the AgentOpinionView factory, not by SelectedAgentController.
        /// </summary>
        [SerializeField] private VisualTreeAsset agentOpinion;
        
        [Header("Buildings")]
        [SerializeField] private VisualTreeAsset buildingWindow;
        /// <summary>
        /// Item template for BuildingButtonView, separate from the buildings window controller's
        /// template.
        /// </summary>
        [SerializeField] private VisualTreeAsset buildingButton;
        
        [Header("Selected Building")]
        [SerializeField] private VisualTreeAsset selectedBuilding;
        /// <summary>
        /// Filled-row template for AgentRowView.
        /// </summary>
        [SerializeField] private VisualTreeAsset selectedBuildingAgentRow;
        /// <summary>
        /// Template for AgentRowEmptyView, which has its own template separate from the filled row.
        /// </summary>
        [SerializeField] private VisualTreeAsset selectedBuildingAgentRowEmpty;
        /// <summary>
        /// Template for SelectAgentRowView.
        /// </summary>
        [SerializeField] private VisualTreeAsset selectedBuildingSelectAgentRow;
        
        [Header("Building Upgrades")]
        [SerializeField] private VisualTreeAsset buildingUpgradesWindow;
        /// <summary>
        /// Node, tier and category templates each feed their own view factory: BuildingUpgradeView,
        /// BuildingUpgradesTierView and BuildingUpgradeCategoryView.
        /// </summary>
        [SerializeField] private VisualTreeAsset buildingUpgradesNode;
        [SerializeField] private VisualTreeAsset buildingUpgradesTier;
        [SerializeField] private VisualTreeAsset buildingUpgradesCategory;
        
        [Header("Spiritual Upgrades")]
        [SerializeField] private VisualTreeAsset spiritualUpgrades;
        /// <summary>
        /// One template shared by the green, red and yellow choose-upgrade controllers; each type
        /// still gets its own single instance.
        /// </summary>
        [SerializeField] private VisualTreeAsset spiritualUpgradesChooseUpgrade;
        
        [Header("Philosophies")]
        [SerializeField] private VisualTreeAsset philosophies;
        
        [Header("Journey Window")]
        [SerializeField] private VisualTreeAsset journeyWindow;
        /// <summary>
        /// Templates for JourneyInventorySlotView and JourneyDestinationView.
        /// </summary>
        [SerializeField] private VisualTreeAsset journeyInventorySlot;
        [SerializeField] private VisualTreeAsset journeyDestination;
        /// <summary>
        /// The two rewards-splash templates back separate views, one for journey items and one for
        /// resources.
        /// </summary>
        [SerializeField] private VisualTreeAsset journeyRewardsSplashJourneyItemReward;
        [SerializeField] private VisualTreeAsset journeyRewardsSplashResourceReward;
        
        [Header("Current Act")]
        [SerializeField] private VisualTreeAsset currentAct;
        
        [Header("Disaster Panel")]
        [SerializeField] private VisualTreeAsset disasterPanel;
        
        [Header("Cohesion Window")]
        [SerializeField] private VisualTreeAsset cohesionWindow;
        /// <summary>
        /// Templates for FactionView and the two inner-conflict views, which split into progressing
        /// and active states.
        /// </summary>
        [SerializeField] private VisualTreeAsset faction;
        [SerializeField] private VisualTreeAsset innerConflictProgressing;
        [SerializeField] private VisualTreeAsset innerConflictActive;
        
        [Header("Map Modes")]
        [SerializeField] private VisualTreeAsset mapModes;
        
        [Header("Tutorial")]
        [SerializeField] private VisualTreeAsset tutorial;
        /// <summary>
        /// Template for TutorialStepConditionView.
        /// </summary>
        [SerializeField] private VisualTreeAsset tutorialStepCondition;
        
        [Header("Fake World")]
        [SerializeField] private VisualTreeAsset fakeWorld;
        /// <summary>
        /// Scene object handed only to FakeWorldController, and bound only when
        /// GameSettings.FakeWorldEnabled is true at install time.
        /// </summary>
        [SerializeField] private GameObject world;
        
        [Header("Send Outpost Caravan")]
        [SerializeField] private VisualTreeAsset sendOutpostCaravan;
        
        [Header("Selected Caravan")]
        [SerializeField] private VisualTreeAsset selectedCaravan;
        /// <summary>
        /// The caravan and trade route resource templates go to two different classes that are both
        /// named TradeResourceView.
        /// </summary>
        [SerializeField] private VisualTreeAsset selectedCaravanTradeResourceView;
        
        [Header("Selected Trade Route")]
        [SerializeField] private VisualTreeAsset selectedTradeRoute;
        /// <summary>
        /// Template for the SelectedTradeRoute namespace's TradeResourceView.
        /// </summary>
        [SerializeField] private VisualTreeAsset selectedTradeRouteTradeResourceView;
        
        [Header("Generic Agent UI")]
        [SerializeField] private VisualTreeAsset agentPortrait;
        [SerializeField] private VisualTreeAsset agentCard;
        [SerializeField] private VisualTreeAsset agentSlotEmpty;
        /// <summary>
        /// Template for AgentSlotView.
        /// </summary>
        [SerializeField] private VisualTreeAsset agentSlow;

        [Header("Other UI Elements")]
        [SerializeField] private VisualTreeAsset tooltip;
        /// <summary>
        /// Each template in this group has its own single non-lazy controller, except tooltip,
        /// whose TooltipController is also single and non-lazy.
        /// </summary>
        [SerializeField] private VisualTreeAsset debugWindow;
        [SerializeField] private VisualTreeAsset cheatWindow;
        [SerializeField] private VisualTreeAsset loadingScreen;
        [SerializeField] private VisualTreeAsset saveGameOverlay;

        [Header("Agents Stage")]
        [SerializeField] private AgentsStagePrefabVariants agentsStagePrefabVariants;
        /// <summary>
        /// Its transform is read while bindings are installed, so the field must be assigned or
        /// installation throws.
        /// </summary>
        [SerializeField] private GameObject agentsStageParent;

        [Header("Quadrant Unlock")]
        [SerializeField] private GameObject quadrantUnlockViewPrefab;
        [SerializeField] private GameObject quadrantUnlockViewParent;

        /// <summary>
        /// Has no Header of its own, so the inspector shows it under the Quadrant Unlock group.
        /// </summary>
        [SerializeField] private StyleSheets styleSheets;

        [Header("Selected Locust Hive")]
        [SerializeField] private VisualTreeAsset selectedLocustHive;
        
        [Header("Starting choices")]
        [SerializeField] private VisualTreeAsset startingChoiceWindow;
        
        [Header("Intro Cutscene")]
        [SerializeField] private VisualTreeAsset introCutScene;
        /// <summary>
        /// Scene component bound as an instance, so its interfaces and its own type resolve to this
        /// existing object, not a new one.
        /// </summary>
        [SerializeField] private IntroCutScenePlayer introCutScenePlayer;

        /// <summary>
        /// The base bindings come first, then controllers, then view factories.
        /// </summary>
        public override void InstallBindings()
        {
            base.InstallBindings();
            BindControllers();
            BindUiViewFactories();
        }

        private void BindControllers()
        {
            // AsSingle keeps one controller per container, and NonLazy creates it at container
            // start.
            BindController<TooltipController>(tooltip).AsSingle().NonLazy();
            BindController<SpiritualUpgradesController>(spiritualUpgrades).AsSingle().NonLazy();
            // The three colour variants share a template but are distinct types, so each gets its
            // own single instance.
            BindController<GreenSpiritualUpgradesChooseUpgradeController>(spiritualUpgradesChooseUpgrade).AsSingle()
                .NonLazy();
            BindController<RedSpiritualUpgradesChooseUpgradeController>(spiritualUpgradesChooseUpgrade).AsSingle()
                .NonLazy();
            BindController<YellowSpiritualUpgradesChooseUpgradeController>(spiritualUpgradesChooseUpgrade).AsSingle()
                .NonLazy();
            BindController<AgentsWindowController>(agentsWindow).AsSingle().NonLazy();
            BindController<PhilosophiesController>(philosophies).AsSingle().NonLazy();
            BindController<TribeController>(tribeWindow).AsSingle().NonLazy();

            // Only the factory's interfaces are bound, so consumers must request the factory by
            // interface, not by its concrete type.
            Container.BindInterfacesTo<EventWindowControllerFactory>().AsSingle();
            // Transient scope gives every resolve a new controller, so event window controllers
            // are not shared.
            BindController<EventWindowSmallController>(eventWindowSmall).AsTransient();
            BindController<EventWindowMediumController>(eventWindowMedium).AsTransient();
            BindController<EventWindowFullScreenController>(eventWindowFullScreen).AsTransient();
            
            BindController<BuildingsController>(buildingWindow).AsSingle().NonLazy();
            BindController<BuildingUpgradesController>(buildingUpgradesWindow).AsSingle().NonLazy();
            // Intents are single but lazy, and are created when first requested.
            Container.BindInterfacesAndSelfTo<UnlockBuildingUpgradeIntent>().AsSingle();
            Container.BindInterfacesAndSelfTo<UnlockTierIntent>().AsSingle();
            BindController<ResourcesBarController>(resourcesBar).AsSingle().NonLazy();
            BindController<MainControlBarController>(mainControlBar).AsSingle().NonLazy();
            BindController<TimeBarController>(timeBar).AsSingle().NonLazy();
            BindController<TutorialController>(tutorial).AsSingle().NonLazy();
            BindController<SpeedControlBarController>(speedControlBar).AsSingle().NonLazy();
            
            BindController<SelectedBuildingController>(selectedBuilding).AsSingle().NonLazy();
            // The name is fully qualified so that the SelectedBuilding type is the one bound,
            // whatever other imported namespaces contain.
            Container.BindInterfacesAndSelfTo<RALVALOR.Game.UI.SelectedBuilding.AgentSelectionSubController>().AsSingle();
            
            BindController<JourneyWindowController>(journeyWindow).AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ExplorerSelectionSubController>().AsSingle();
            
            BindController<SelectedAgentController>(selectedAgent).AsSingle().NonLazy();
            // Transient scope gives each class that injects this sub-controller its own instance.
            Container.BindInterfacesAndSelfTo<ExpandCollapseSubController>().AsTransient();

            BindController<ResultWindowController>(resultWindow).AsSingle().NonLazy();
            BindController<ResultWindowDisclaimerController>(resultWindowDisclaimer).AsSingle().NonLazy();
            BindController<GamePreferencesController>(gamePreferences).AsSingle().NonLazy();
            
            BindController<DebugWindowController>(debugWindow).AsSingle().NonLazy();
            BindController<CheatWindowController>(cheatWindow).AsSingle().NonLazy();

            BindController<LoadingScreenController>(loadingScreen).AsSingle().NonLazy();
            BindController<StartingChoiceWindowController>(startingChoiceWindow).AsSingle().NonLazy();
            BindController<SaveGameOverlayController>(saveGameOverlay).AsSingle().NonLazy();
            
            // Four tolerance and stability intents, each a lazy single bound under its interfaces
            // and its own type.
            Container.BindInterfacesAndSelfTo<ToleranceIncrementIntent>().AsSingle();
            Container.BindInterfacesAndSelfTo<ToleranceDecrementIntent>().AsSingle();
            Container.BindInterfacesAndSelfTo<StabilityDecrementIntent>().AsSingle();
            Container.BindInterfacesAndSelfTo<StabilityIncrementIntent>().AsSingle();
            BindController<NotificationController>(notifications).AsSingle().NonLazy();
            BindController<CurrentActController>(currentAct).AsSingle().NonLazy();
            BindController<DisasterPanelController>(disasterPanel).AsSingle().NonLazy();
            BindController<MapModesController>(mapModes).AsSingle().NonLazy();
            
            // Single but not NonLazy, so it is created only when something requests it.
            Container.BindInterfacesAndSelfTo<UIZIndexController>().AsSingle();
            
            // Agents Stage
            Container.Bind<AgentsStagePrefabVariants>().FromInstance(agentsStagePrefabVariants).AsSingle();
            Container.BindInterfacesAndSelfTo<AgentsStageViewFactory>().AsSingle();
            // The WhenInjectedInto condition limits this Transform to AgentsStageViewFactory;
            // without it, this binding and the quadrant parent binding would both match any
            // Transform request.
            Container.Bind<Transform>().FromInstance(agentsStageParent.transform).WhenInjectedInto<AgentsStageViewFactory>();
            
            // Quadrant Unlock
            Container.BindInterfacesAndSelfTo<UnlockQuadrantViewFactory>().AsSingle();
            // Both the prefab and the parent Transform are conditional, so the GameObject and
            // Transform bindings elsewhere cannot clash with them.
            Container.Bind<GameObject>().FromInstance(quadrantUnlockViewPrefab).WhenInjectedInto<UnlockQuadrantViewFactory>();
            Container.Bind<Transform>().FromInstance(quadrantUnlockViewParent.transform).WhenInjectedInto<UnlockQuadrantViewFactory>();
            // Bound as a lazy single, unlike the quadrant views, which come from the factory
            // above.
            Container.BindInterfacesAndSelfTo<UnlockQuadrantController>().AsSingle();
            
            // Send Outpost Caravan
            BindController<SendOutpostCaravanController>(sendOutpostCaravan).AsSingle().NonLazy();
            
            // Selected Caravan
            BindController<SelectedCaravanController>(selectedCaravan).AsSingle().NonLazy();
            
            // Selected Trade Route
            BindController<SelectedTradeRouteController>(selectedTradeRoute).AsSingle().NonLazy();
            // Lazy single sub-controller shared by all consumers, alongside the trade route
            // controller.
            Container.BindInterfacesAndSelfTo<PassengerSelectionSubController>().AsSingle();

            BindController<CohesionWindowController>(cohesionWindow).AsSingle().NonLazy();
            
            // No scope is given; FromInstance always returns this same serialized asset.
            Container.Bind<StyleSheets>().FromInstance(styleSheets);
            // NonLazy makes the validator's instance at container start even if nothing injects
            // it.
            Container.BindInterfacesAndSelfTo<StyleSheetsValidator>().AsSingle().NonLazy();
            
            BindController<SelectedLocustHiveController>(selectedLocustHive).AsSingle().NonLazy();
            
            // Intro cutscene
            Container.BindInterfacesAndSelfTo<IntroCutScenePlayer>().FromInstance(introCutScenePlayer);
            // The controller is a non-lazy single; the player above is the existing scene
            // component.
            BindController<IntroCutSceneController>(introCutScene).AsSingle().NonLazy();
            
            // When FakeWorldEnabled is false, neither the controller nor the world object is
            // bound.
            if (GameSettings.FakeWorldEnabled)
            {
                BindController<FakeWorldController>(fakeWorld).AsSingle().NonLazy();
                // The world GameObject reaches only FakeWorldController, so GameObject requests
                // from other classes do not match it.
                Container.Bind<GameObject>().FromInstance(world).WhenInjectedInto<FakeWorldController>();
            }
        }

        /// <summary>
        /// Pairs each repeatable view type with its inspector template; none of these take a scope
        /// call here.
        /// </summary>
        private void BindUiViewFactories()
        {
            BindViewFactory<BuildingButtonView>(buildingButton);
            BindViewFactory<AgentOpinionView>(agentOpinion);
            BindViewFactory<BuildingUpgradeView>(buildingUpgradesNode);
            BindViewFactory<BuildingUpgradeCategoryView>(buildingUpgradesCategory);
            BindViewFactory<BuildingUpgradesTierView>(buildingUpgradesTier);
            BindViewFactory<TimelineDayView>(timelineDay);
            BindViewFactory<TimelineDayEntryView>(timelineDayEntry);
            BindViewFactory<NotificationView>(notification);
            BindViewFactory<AgentRowView>(selectedBuildingAgentRow);
            BindViewFactory<AgentRowEmptyView>(selectedBuildingAgentRowEmpty);
            BindViewFactory<SelectAgentRowView>(selectedBuildingSelectAgentRow);
            BindViewFactory<AgentPortraitView>(agentPortrait);
            BindViewFactory<TutorialStepConditionView>(tutorialStepCondition);
            // The agentSlow field is the template for AgentSlotView.
            BindViewFactory<AgentSlotView>(agentSlow);
            BindViewFactory<JourneyInventorySlotView>(journeyInventorySlot);
            BindViewFactory<JourneyDestinationView>(journeyDestination);
            BindViewFactory<JourneyRewardsSplashResourceRewardView>(journeyRewardsSplashResourceReward);
            BindViewFactory<JourneyRewardsSplashJourneyItemRewardView>(journeyRewardsSplashJourneyItemReward);
            // The namespace prefix tells apart the two TradeResourceView classes, each with its
            // own template.
            BindViewFactory<UI.SelectedTradeRoute.TradeResourceView>(selectedTradeRouteTradeResourceView);
            BindViewFactory<UI.SelectedCaravan.TradeResourceView>(selectedCaravanTradeResourceView);
            BindViewFactory<AgentCardView>(agentCard);
            BindViewFactory<AgentSlotEmptyView>(agentSlotEmpty);
            BindViewFactory<FactionView>(faction);
            BindViewFactory<InnerConflictProgressingView>(innerConflictProgressing);
            BindViewFactory<InnerConflictActiveView>(innerConflictActive);
            // The stat rows of the result window use this view, separate from
            // ResultWindowController's own template.
            BindViewFactory<ResultStatView>(resultWindowStat);
        }
    }
}
