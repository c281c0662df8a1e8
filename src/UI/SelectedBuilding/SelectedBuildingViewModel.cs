/*
 * Presents one selected building in the UI panel: its name, a live description, an activation
 * toggle with a reason line, next/previous navigation and a set of child view models for the
 * panel's sections. The description merges four modifier streams (production, production time,
 * research and the Hunters Hall fear reduction) with CombineLatest, so it emits a new text only
 * after each source has produced a value. Every observable and child view model is built anew on
 * each property read from the services stored by the constructor. The selected building is fixed
 * for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Buildings.HuntersHall;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.Perks;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Modifications.Modifiers;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Icons.BuildingUpgrades;
using RALVALOR.Game.UI.Icons.Perks;
using RALVALOR.Game.UI.SelectedBuilding.Agents;
using RALVALOR.Game.UI.SelectedBuilding.Description;
using RALVALOR.Game.UI.SelectedBuilding.ExplorerPlatform.Journey;
using RALVALOR.Game.UI.SelectedBuilding.Fire;
using RALVALOR.Game.UI.SelectedBuilding.Footer;
using RALVALOR.Game.UI.SelectedBuilding.MedicineCollection;
using RALVALOR.Game.UI.SelectedBuilding.MedicineDistributions;
using RALVALOR.Game.UI.SelectedBuilding.NightHornAutomation;
using RALVALOR.Game.UI.SelectedBuilding.ProgressBar;
using RALVALOR.Game.UI.SelectedBuilding.ResourceCount;
using RALVALOR.Game.UI.SelectedBuilding.Ritual;
using RALVALOR.Game.UI.SelectedBuilding.ShepherdsGateway;
using RALVALOR.Game.UI.SelectedBuilding.ShouldKillLocustHives;
using RALVALOR.Game.UI.SelectedBuilding.SpiritLodgeTask;
using RALVALOR.Game.UI.SelectedBuilding.TradeRoute;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding
{
    public class SelectedBuildingViewModel
    {
        /// <summary>
        /// Shown as the reason line when a light-emitting building is inactive and lacks the wood
        /// to be switched on.
        /// </summary>
        private static readonly LocaKey NotEnoughWoodLocaKey = new LocaKey(TableReferenceId.Ui, "lighting.not-enough-wood");
        
        /// <summary>
        /// Set once in the constructor; every stream, action and child view model of this class
        /// reads this building.
        /// </summary>
        public IBuilding Building { get; }

        /// <summary>
        /// Localized on every read, so it follows the current language rather than the one at
        /// construction.
        /// </summary>
        public string Name => Building.Type.ToNameLocaKey().Localize();

        /// <summary>
        /// Each combined tuple becomes a function that builds the text only when it is called, so
        /// the localization inside runs at call time, not at emission time.
        /// </summary>
        public IObservable<Func<string>> Description => UniRxExtensions.Localize(
            ProductionModifiers.CombineLatest(
                ProductionTimeModifiers,
                ResearchModifiers,
                FearReductionFromFoodProduction,
                Tuple.Create), 
                    
            tuple => () =>
            {
                // Layout: the type description, then up to four headed sections, each added only
                // when its localized list is non-empty, then the lore. For example, one matching
                // production modifier and nothing else gives the description, a blank line, the
                // white Production heading with its list, a blank line and the lore.
                var builder = new StringBuilder();
                builder.AppendLine(Building.Type.ToDescriptionLocaKey().Localize());

                // ToArray fixes the lazily concatenated sequence before it is localized; the
                // Length check is what drops the whole section, heading included.
                var modifications = tuple.Item1.ToArray().Localize();
                if (modifications.Length > 0)
                {
                    // The leading "\n" together with AppendLine leaves a blank line between
                    // sections.
                    builder.AppendLine(
                        $"\n{(ModifierCategoryId.Production).ToNameLocaKey().Localize().ToWhite()}\n{modifications}");
                }

                var productionTimeModifications = tuple.Item2.ToArray().Localize();
                if (productionTimeModifications.Length > 0)
                {
                    builder.AppendLine(
                        $"\n{(ModifierCategoryId.ProductionTime).ToNameLocaKey().Localize().ToWhite()}\n{productionTimeModifications}");
                }

                var researchModifications = tuple.Item3.ToArray().Localize();
                if (researchModifications.Length > 0)
                {
                    builder.AppendLine(
                        $"\n{(ModifierCategoryId.Research).ToNameLocaKey().Localize().ToWhite()}\n{researchModifications}");
                }

                var fearReductionFromFoodProductionModifications = tuple.Item4.ToArray().Localize();
                if (fearReductionFromFoodProductionModifications.Length > 0)
                {
                    builder.AppendLine(
                        $"\n{(ModifierCategoryId.FearReductionFromFoodProduction).ToNameLocaKey().Localize().ToWhite()}\n{fearReductionFromFoodProductionModifications}");
                }
                
                // The lore is appended even when no modifier section was written.
                builder.AppendLine(
                    $"\n{Building.Type.ToLoreLocaKey().Localize().ToLore()}");
                
                return builder.ToString();
            });

        /// <summary>
        /// For producing buildings, merges the type's task-specific production outcome modifiers
        /// with those for all buildings, both filtered by this building's context. For other types
        /// it returns one empty list, so the CombineLatest in Description still receives a value.
        /// </summary>
        private IObservable<IEnumerable<Modification>> ProductionModifiers
        {
            get
            {
                if (!Building.Type.HasProduction())
                {
                    return Observable.Return(Enumerable.Empty<Modification>());
                }
                                
                // The context is captured once, but FindAllMatching runs again on every change
                // notification, so each emission reflects the current modifier set rather than a
                // snapshot.
                var context = Building.ModificationsContext;
                var allBuildings = _modifiers.Buildings.AllBuildings.ProductionOutcomeModifications
                    .OnChangedAsObservable()
                    .Select(_ => _modifiers.Buildings.AllBuildings.ProductionOutcomeModifications
                        .FindAllMatching(context));
                
                // Concat puts the task-specific matches first and the all-building matches after
                // them in every emitted list.
                var taskModifiers = Building.Type.GetTaskModifiers(_modifiers.Buildings); 
                return taskModifiers.ProductionOutcomeModifications
                    .OnChangedAsObservable()
                    .Select(_ => taskModifiers.ProductionOutcomeModifications
                        .FindAllMatching(context))
                    .CombineLatest(
                        allBuildings,
                        (a, b) => a.Concat(b));
            }
        }

        /// <summary>
        /// Follows the same pattern as ProductionModifiers, applied to production time
        /// modifications and gated by the same HasProduction check.
        /// </summary>
        private IObservable<IEnumerable<Modification>> ProductionTimeModifiers
        {
            get
            {
                if (!Building.Type.HasProduction())
                {
                    return Observable.Return(Enumerable.Empty<Modification>());
                }
                                
                var context = Building.ModificationsContext;
                var allBuildings = _modifiers.Buildings.AllBuildings.ProductionTimeModifications
                    .OnChangedAsObservable()
                    .Select(_ => _modifiers.Buildings.AllBuildings.ProductionTimeModifications
                        .FindAllMatching(context));
                
                var taskModifiers = Building.Type.GetTaskModifiers(_modifiers.Buildings); 
                return taskModifiers.ProductionTimeModifications
                    .OnChangedAsObservable()
                    .Select(_ => taskModifiers.ProductionTimeModifications
                        .FindAllMatching(context))
                    .CombineLatest(
                        allBuildings,
                        (a, b) => a.Concat(b));
            }
        }

        /// <summary>
        /// Follows the same pattern for research point outcome modifications, but is gated by
        /// HasResearch instead of HasProduction.
        /// </summary>
        private IObservable<IEnumerable<Modification>> ResearchModifiers
        {
            get
            {
                if (!Building.Type.HasResearch())
                {
                    return Observable.Return(Enumerable.Empty<Modification>());
                }
                
                var context = Building.ModificationsContext;
                var allBuildings = _modifiers.Buildings.AllBuildings.ResearchPointsOutcomeModifications
                    .OnChangedAsObservable()
                    .Select(_ => _modifiers.Buildings.AllBuildings.ResearchPointsOutcomeModifications
                        .FindAllMatching(context));
                
                var taskModifiers = Building.Type.GetTaskModifiers(_modifiers.Buildings); 
                return taskModifiers.ResearchPointsOutcomeModifications
                    .OnChangedAsObservable()
                    .Select(_ => taskModifiers.ResearchPointsOutcomeModifications
                        .FindAllMatching(context))
                    .CombineLatest(
                        allBuildings,
                        (a, b) => a.Concat(b));
            }
        }

        /// <summary>
        /// Only a Hunters Hall gets this section. Unlike the other three sources, there is no
        /// all-buildings part, and the context is read inside the lambda on every change.
        /// </summary>
        private IObservable<IEnumerable<Modification>> FearReductionFromFoodProduction
        {
            get
            {
                if (Building.Type != BuildingType.HuntersHall)
                {
                    return Observable.Return(Enumerable.Empty<Modification>());
                }
                                
                // The cast throws if GetModifiers returns anything other than HuntersHallModifiers
                // for this type.
                var modifiers = (HuntersHallModifiers) Building.Type.GetModifiers(_modifiers.Buildings); 
                return modifiers.FearReductionPerFoodProducedModifications
                    .OnChangedAsObservable()
                    .Select(_ => modifiers.FearReductionPerFoodProducedModifications
                        .FindAllMatching(Building.ModificationsContext));
            }
        }

        public string ClassName => "building-" + Building.Type.ToKebabCase();

        /// <summary>
        /// Each pair is a class name and whether to apply it; "no-active-toggle" is applied only
        /// when the building is not activatable.
        /// </summary>
        public IEnumerable<Tuple<string, bool>> ControlsClassNames => new[]
        {
            Tuple.Create("no-active-toggle", !(Building is IActivatableBuilding)),
        }; 

        /// <summary>
        /// Returns silently, with no click sound, when the building is not activatable or cannot
        /// currently be activated; otherwise it plays the sound and then toggles.
        /// </summary>
        public void ToggleActive()
        {
            if (!(Building is IActivatableBuilding activatableBuilding) || !activatableBuilding.Activatable.CanBeActivated)
            {
                return;
            }
            
            FabricEventManager.PostEvent(FabricEventName.UiClicked);
            Building.Activatable.Toggle();
        }

        /// <summary>
        /// Re-evaluated whenever the active state or the can-be-changed state changes. The result
        /// is non-empty only for a light-emitting building that is inactive and cannot be
        /// activated.
        /// </summary>
        public IObservable<Func<string>> ToggleActiveDescription => Building.Activatable.OnChangedAsObservable()
            .Merge(Building.Activatable.OnCanBeChangedChangedAsObservable())
            .Localize(_ => () =>
            {
                if (!(Building is IHasLightEmitting hasLightEmitting))
                {
                    return string.Empty;
                }

                // An active building, or one that could be switched on now, needs no explanation.
                if (Building.Active || Building.Activatable.CanBeActivated)
                {
                    return string.Empty;
                }

                // A wood shortage takes precedence over the forced-inactive reason when both
                // apply; if neither holds, the text is empty.
                if (!hasLightEmitting.Light.EnoughWoodToActivate)
                {
                    return NotEnoughWoodLocaKey.Localize().ToRed();
                }

                if (hasLightEmitting.Light.IsForcedInactive)
                {
                    return hasLightEmitting.Light.IsForcedInactiveModifications.Localize().ToRed();
                }

                return string.Empty;
            });

        /// <summary>
        /// The cast throws InvalidCastException if the building is not IFocusable; the pan sound is
        /// posted before the cast, so it still plays in that case.
        /// </summary>
        public void Focus()
        {
            FabricEventManager.PostEvent(FabricEventName.UiPanTo);
            ((IFocusable) Building).Focus();
        }

        /// <summary>
        /// The services are held only to build streams and child view models on demand.
        /// </summary>
        private readonly IBuildingUpgradeService _buildingUpgradeService;
        private readonly IPerkService _perkService;
        private readonly AgentSelectionSubController _agentSelectionSubController;
        private readonly ISelectedBuildingService _selectedBuildingService;
        private readonly ISelectedTradeRouteService _selectedTradeRouteService;
        private readonly ISelectedJourneyService _selectedJourneyService;
        private readonly INightHornAutomationService _nightHornAutomationService;
        private readonly IPlaceBuildingService _placeBuildingService;
        private readonly IBuildingToPlaceService _buildingToPlaceService;
        private readonly Modifiers _modifiers;
        private readonly ITribeDiscontent _tribeDiscontent;
        private readonly IDisasterService _disasterService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly IQuadrantService _quadrantService;

        /// <summary>
        /// Only stores its arguments; no subscription is made here, because every stream is created
        /// when its property is read.
        /// </summary>
        public SelectedBuildingViewModel(
            IBuildingUpgradeService buildingUpgradeService,
            IPerkService perkService,
            AgentSelectionSubController agentSelectionSubController,
            ISelectedBuildingService selectedBuildingService,
            ISelectedTradeRouteService selectedTradeRouteService,
            ISelectedJourneyService selectedJourneyService,
            INightHornAutomationService nightHornAutomationService,
            IPlaceBuildingService placeBuildingService,
            IBuildingToPlaceService buildingToPlaceService,
            Modifiers modifiers,
            ITribeDiscontent tribeDiscontent,
            IDisasterService disasterService,
            IBuilding building,
            IResourceAccountService resourceAccountService,
            IQuadrantService quadrantService)
        {
            _buildingUpgradeService = buildingUpgradeService;
            _perkService = perkService;
            _agentSelectionSubController = agentSelectionSubController;
            _selectedBuildingService = selectedBuildingService;
            _selectedTradeRouteService = selectedTradeRouteService;
            _selectedJourneyService = selectedJourneyService;
            _nightHornAutomationService = nightHornAutomationService;
            _placeBuildingService = placeBuildingService;
            _buildingToPlaceService = buildingToPlaceService;
            _modifiers = modifiers;
            _tribeDiscontent = tribeDiscontent;
            _disasterService = disasterService;
            _resourceAccountService = resourceAccountService;
            _quadrantService = quadrantService;

            Building = building;
        }

        /// <summary>
        /// Delegates to the service; Building is read-only, so this instance keeps describing the
        /// same building afterwards.
        /// </summary>
        public void SelectNext()
        {
            _selectedBuildingService.SelectNext();
        }
        
        /// <summary>
        /// The label and hotkey are read each time the function is called, so a changed hotkey
        /// shows up without rebuilding the view model.
        /// </summary>
        public Func<string> SelectNextDescription => () => $"{LocaKeys.Next.Localize().ToWhite()} ({_selectedBuildingService.SelectNextHotKey})";
        
        public void SelectPrevious()
        {
            _selectedBuildingService.SelectPrevious();
        }
        
        public Func<string> SelectPreviousDescription => () => $"{LocaKeys.Previous.Localize().ToWhite()} ({_selectedBuildingService.SelectPreviousHotKey})";

        /// <summary>
        /// The negation of ShowSelectAgent, so the main panel and the agent picker are never
        /// flagged visible at the same time.
        /// </summary>
        public IObservable<bool> ShowMain => ShowSelectAgent.Select(value => !value);

        public IObservable<bool> ShowSelectAgent => _agentSelectionSubController.Enabled;

        /// <summary>
        /// Pairs the "active" class name with each activation flag emitted by the building's
        /// activatable.
        /// </summary>
        public IObservable<Tuple<string, bool>> ActiveClassName =>
            Building.Activatable.OnChangedAsObservable()
                .Select(active => Tuple.Create("active", active));
        
        /// <summary>
        /// This and the following child view model properties construct a new instance on every
        /// read, so two reads yield two independent objects.
        /// </summary>
        public FireViewModel FireViewModel => new(Building);

        public NightHornAutomationViewModel NightHornAutomationViewModel => 
            new(_nightHornAutomationService, Building);

        public ShouldKillLocustHivesViewModel ShouldKillLocustHivesViewModel =>
            new(Building, _disasterService);
        
        public AgentsViewModel AgentsViewModel => 
            new(_perkService, Building, _agentSelectionSubController);

        /// <summary>
        /// The resource account is looked up by the building's quadrant at read time and handed to
        /// the ritual view model.
        /// </summary>
        public RitualViewModel RitualViewModel =>
            new(Building, _tribeDiscontent, _modifiers, _resourceAccountService.GetAccount(Building.QuadrantId));

        public SpiritLodgeTaskViewModel SpiritLodgeTaskViewModel => new(Building);

        public MedicineDistributionsViewModel MedicineDistributionsViewModel => new(Building);

        public MedicineCollectionViewModel MedicineCollectionViewModel => new(Building);

        /// <summary>
        /// The footer receives the all-building modifier set rather than the type-specific one.
        /// </summary>
        public FooterViewModel FooterViewModel =>
            new(
                _placeBuildingService,
                _buildingToPlaceService,
                Building,
                _modifiers.Buildings.AllBuildings);

        public DescriptionViewModel DescriptionViewModel => new(Building);
        
        public JourneyViewModel JourneyViewModel => new(Building, _selectedJourneyService, _quadrantService);
        
        public TradeRouteViewModel TradeRouteViewModel => new(Building, _selectedTradeRouteService, _quadrantService);

        public ProgressBarViewModel ProgressBarViewModel =>
            new(Building);
        
        public ResourceCounterViewModel ResourceCounterViewModel =>
            new(Building);

        public ShepherdsGatewayViewModel ShepherdsGatewayViewModel => new(Building);

        /// <summary>
        /// StartWith makes the list appear as soon as a subscriber arrives; after that it is
        /// rebuilt on each upgrade change. The list keeps the unlocked upgrades in this building
        /// type's category. The Where/Select chain is lazy, so each enumeration creates new icon
        /// view models.
        /// </summary>
        public IObservable<IEnumerable<BuildingUpgradeIconViewModel>> UpgradeIconViewModels => 
            _buildingUpgradeService.OnUpgradeChangedAsObservable()
                .StartWith(Unit.Default)
                .Select(_ =>
                {
                    var category = Building.Type.ToBuildingUpgradeCategory();
                    return _buildingUpgradeService.Upgrades
                        .Where(upgrade => upgrade.Definition.Category == category)
                        .Where(upgrade => upgrade.IsUnlocked)
                        .Select(upgrade => new BuildingUpgradeIconViewModel(upgrade));
                });

        /// <summary>
        /// Uses the same StartWith-then-rebuild pattern as the upgrade icons, listing the perks
        /// that FindAllForBuilding returns for this building type; the sequence is also lazy and
        /// re-runs on each enumeration.
        /// </summary>
        public IObservable<IEnumerable<PerkIconViewModel>> BuildingPerkIconViewModels => _perkService
            .OnChangesAsObservable()
            .StartWith(Unit.Default)
            .Select(_ => _perkService
                .FindAllForBuilding(Building.Type)
                .Select(perk => new PerkIconViewModel(perk)));
    }
}
