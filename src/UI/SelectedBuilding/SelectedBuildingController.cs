/*
 * Drives the selected-building window: on each selection with a non-null building, it tears down
 * the previous bindings, points the agent selection sub-controller at the new building, and then
 * switches the same root between two views as the sub-controller's Enabled stream changes. When
 * Enabled is true, the root is bound as an agent picker. Otherwise it is bound as the building
 * detail view, along with Spirit Lodge and Explorer Platform tab views, each driven by a newly
 * created tab sub-controller. Two nested CompositeDisposables hold the per-selection and per-mode
 * bindings, and the outer one lives as long as the UI document's game object.
 */
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.UI.SelectedBuilding.SelectAgent;
using RALVALOR.Game.UI.Tabs;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SelectedBuilding;

public class SelectedBuildingController : UiElementController, IInitializable
{
    /// <summary>
    /// Most services injected below are not used here directly; they are passed into
    /// SelectAgentViewModel or SelectedBuildingViewModel each time a view is rebound.
    /// </summary>
    [Inject] private ISelectedBuildingService _selectedBuildingService = null!;
    [Inject] private Core.Models.Journeys.ISelectedJourneyService _selectedJourneyService = null!;
    [Inject] private Core.Models.TradeRoutes.ISelectedTradeRouteService _selectedTradeRouteService = null!;
    [Inject] private Core.Models.BuildingUpgrades.IBuildingUpgradeService _buildingUpgradeService = null!;
    [Inject] private Core.Models.Perks.Services.IPerkService _perkService = null!;
    [Inject] private Core.Models.Agents.IAgentService _agentService = null!;

    [Inject] private Core.Models.NightHorn.INightHornAutomationService _nightHornAutomationService = null!;

    [Inject] private IPlaceBuildingService _placeBuildingService = null!;

    [Inject] private Core.Models.Buildings.BuildingsToPlace.IBuildingToPlaceService _buildingToPlaceService = null!;
    [Inject] private Core.Models.Tribe.Discontent.ITribeDiscontentService _tribeDiscontentService = null!;
    [Inject] private Core.Models.Disasters.IDisasterService _disasterService = null!;
    [Inject] private Core.Balancings.Modifiers _modifiers = null!;
    [Inject] private Core.Models.ResourceStorages.IResourceAccountService _resourceAccountService = null!;
    [Inject] private Core.Models.Quadrants.IQuadrantService _quadrantService = null!;


    /// <summary>
    /// Shared sub-controller: Initialize is called with each newly selected building, and its
    /// Enabled stream decides which of the two views is bound to the root.
    /// </summary>
    [Inject] private AgentSelectionSubController _agentSelectionSubController = null!;

    /// <summary>
    /// Resolved lazily; its Value is only read at the end of OnUiElementCreated, when the
    /// notification root is needed to order the two windows.
    /// </summary>
    [Inject] private ILazyInject<Notifications.NotificationController> _notificationController = null!;

    public void Initialize() => SetupWindowShowHideEvents(UIElementId.SelectedBuilding);

    protected override void OnUiElementCreated()
    {
        // Holds everything created for the current selection; tying it to the UI document's game
        // object disposes the last selection's bindings when that object is destroyed.
        var disposables = new CompositeDisposable();
        disposables.AddTo(UIDocumentGameObject);

        // Events arrive as tuples whose second item is the building; events with a null building
        // are filtered out, so nothing is cleared or rebound for them and the last bindings stay
        // in place.
        _selectedBuildingService
            .OnBuildingSelectedAsObservable()
            .SmartObserveOnMainThread()
            .Where(tuple => tuple.Item2 != null)
            .Subscribe(tuple =>
            {
                var (_, building) = tuple;
                // Disposes the previous building's Enabled subscription and the view bindings
                // under it before rebinding, so the previous building no longer drives the root.
                disposables.Clear();

                // The sub-controller is given the new building before its Enabled stream is
                // subscribed to below.
                _agentSelectionSubController.Initialize(building);

                // Inner container for the current mode only; it is nested inside disposables, so a
                // new selection also disposes whichever mode binding is live.
                var selectionDisposable = new CompositeDisposable();
                disposables.Add(selectionDisposable);

                _agentSelectionSubController.Enabled.Subscribe(value =>
                {
                    // Each Enabled change disposes the previous mode's binding before binding the
                    // other view to the same root.
                    selectionDisposable.Clear();
                    if (value)
                    {
                        Root.As<SelectAgentView>()
                            .Bind(new SelectAgentViewModel(_agentService, _perkService, building, _agentSelectionSubController))
                            .AddTo(selectionDisposable);
                    }
                    else
                    {
                        Root.As<SelectedBuildingView>()
                            .Bind(new SelectedBuildingViewModel(
                                _buildingUpgradeService,
                                _perkService,
                                _agentSelectionSubController,
                                _selectedBuildingService,
                                _selectedTradeRouteService,
                                _selectedJourneyService,
                                _nightHornAutomationService,
                                _placeBuildingService,
                                _buildingToPlaceService,
                                _modifiers,
                                _tribeDiscontentService.Discontent,
                                _disasterService,
                                building,
                                _resourceAccountService,
                                _quadrantService
                            ))
                            .AddTo(selectionDisposable);

                        // A new tab sub-controller is created on every switch back to detail mode,
                        // starting on the Ritual tab; the Explorer Platform one below starts on
                        // Main.
                        var spiritLodgeTabSubController = new TabSubController<Core.Models.Buildings.Types.SpiritLodge, SpiritLodgeTab>();
                        spiritLodgeTabSubController.Initialize(building, SpiritLodgeTab.Ritual);
                        Root.As<SpiritLodge.SpiritLodgeTabsView>()
                            .Bind(new SpiritLodge.SpiritLodgeTabsViewModel(spiritLodgeTabSubController))
                            .AddTo(selectionDisposable);

                        var explorerPlatformTabSubController = new TabSubController<Core.Models.Buildings.Types.ExplorerPlatform, UI.SelectedBuilding.ExplorerPlatform.ExplorerPlatformTab>();
                        explorerPlatformTabSubController.Initialize(building, UI.SelectedBuilding.ExplorerPlatform.ExplorerPlatformTab.Main);
                        Root.As<ExplorerPlatform.ExplorerPlatformTabsView>()
                            .Bind(new ExplorerPlatform.ExplorerPlatformTabsViewModel(explorerPlatformTabSubController))
                            .AddTo(selectionDisposable);
                    }
                }).AddTo(disposables);
            })
            .AddTo(UIDocumentGameObject);
        // We put the selected building UI on top of the notification window to make sure that
        // the user can read notifications and use the selected building UI at the same time.
        // Without this line the notification window will be on top of this UI.
        Root.PlaceInFront(_notificationController.Value.Root);
    }
}
