/*
 * Binds the selected building detail panel to a SelectedBuildingViewModel. Fields marked with Q
 * are filled with named elements from the visual tree. Bind first resets per-building state: it
 * shows the main part, hides the agent picker, and replaces the building-specific CSS classes. It
 * then wires buttons, tooltips, class toggles and a set of child views to the view model.
 * Subscriptions are collected with AddTo(this), and the view itself is returned as the disposable,
 * which the controller places in its per-mode container so a later switch or selection disposes
 * it.
 */
using System;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.UI.Icons.BuildingUpgrades;
using RALVALOR.Game.UI.Icons.Perks;
using RALVALOR.Game.UI.SelectedBuilding.Agents;
using RALVALOR.Game.UI.SelectedBuilding.Description;
using RALVALOR.Game.UI.SelectedBuilding.ExplorerPlatform.Journey;
using RALVALOR.Game.UI.SelectedBuilding.Fire;
using RALVALOR.Game.UI.SelectedBuilding.Footer;
using RALVALOR.Game.UI.SelectedBuilding.MedicineDistributions;
using RALVALOR.Game.UI.SelectedBuilding.NightHornAutomation;
using RALVALOR.Game.UI.SelectedBuilding.ProgressBar;
using RALVALOR.Game.UI.SelectedBuilding.ResourceCount;
using RALVALOR.Game.UI.SelectedBuilding.Ritual;
using RALVALOR.Game.UI.SelectedBuilding.ShepherdsGateway;
using RALVALOR.Game.UI.SelectedBuilding.ShouldKillLocustHives;
using RALVALOR.Game.UI.SelectedBuilding.TradeRoute;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding;

public class SelectedBuildingView : View<SelectedBuildingViewModel>
{
    /// <summary>
    /// Shared by all instances; used only for the informational message at the end of Bind.
    /// </summary>
    private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(SelectedBuildingView));

    // These fields are bound by UIToolkitQAttributeBinder. While Rider detects them as unused, these are
    // indeed used.
    // ReSharper disable once UnassignedReadonlyField
    [Q("root")] private readonly VisualElement _root = null!;

    [Q("selected-building-name")] private readonly Label _titleLabel = null!;

    [Q("building-upgrades")] private readonly VisualElement _buildingUpgrades = null!;

    [Q("building-perks")] private readonly VisualElement _buildingPerks = null!;

    [Q("active-toggle")] private readonly Button _activeToggle = null!;

    [Q("next-building")] private readonly Button _selectNextButton = null!;

    [Q("prev-building")] private readonly Button _selectPreviousButton = null!;

    [Q("footer")] private readonly VisualElement _footer = null!;

    [Q("building-image")] private readonly VisualElement _icon = null!;

    [Q("fire")] private readonly VisualElement _fire = null!;

    [Q("night-horn-automation")] private readonly VisualElement _nightHornAutomation = null!;

    [Q("should-kill-locust-hives")] private readonly VisualElement _shouldKillLocustHives = null!;

    [Q("ritual")] private readonly VisualElement _ritual = null!;

    [Q("medicine-distributions")] private readonly VisualElement _medicineDistributions = null!;

    [Q("agents")] private readonly VisualElement _agents = null!;

    [Q("select-agent")] private readonly VisualElement _selectAgent = null!;

    [Q("main")] private readonly VisualElement _main = null!;

    /// <summary>
    /// Queried by the name string main.controls; in Bind it receives the view model's controls
    /// class names.
    /// </summary>
    [Q("main.controls")] private readonly VisualElement _controls = null!;

    [Q("description-container")] private readonly VisualElement _descriptionContainer = null!;

    [Q("journey-container")] private readonly VisualElement _journeyContainer = null!;
    
    [Q("trade-route-container")] private readonly VisualElement _tradeRouteContainer = null!;

    [Q("progress-bar-container")] private readonly VisualElement _buildingProgressBarContainer = null!;

    [Q("shepherds-gateway")] private readonly VisualElement _shepherdsGateway = null!;

    [Q("resource-counter-container")] private readonly VisualElement _resourceCounterContainer = null!;

    /// <summary>
    /// Can run many times on the same element for different buildings, so class and display state
    /// set here is reset first rather than assumed fresh.
    /// </summary>
    public override IDisposable Bind(SelectedBuildingViewModel viewModel)
    {
        // Bind basic controls
        _main.SetDisplay(true);
        // Sets a known starting state of main shown and agent picker hidden; the ShowMain and
        // ShowSelectAgent bindings below may change it afterwards.
        _selectAgent.SetDisplay(false);
        // Strips every class beginning with building- left by an earlier bind, then adds the
        // current one; for example, classes building-a and other become other plus the new view
        // model's class name.
        _root.RemoveFromClassList(name => name.StartsWith("building-"));
        _root.AddToClassList(viewModel.ClassName);
        _controls.EnableInClassList(viewModel.ControlsClassNames);
        
        // Bind visibility
        _main.BindDisplay(viewModel.ShowMain).AddTo(this);
        _selectAgent.BindDisplay(viewModel.ShowSelectAgent).AddTo(this);

        // Bind technical controls
        _icon.RemoveFromClassList(name => name.StartsWith("building-") && !name.Equals("building-image"));
        // The icon's old building class was removed just above while keeping building-image, the
        // icon's own class that shares the prefix; with classes building-image and building-x,
        // only building-x is dropped before the new class is added.
        _icon.AddToClassList(viewModel.ClassName);
        _activeToggle.BindClass(viewModel.ActiveClassName).AddTo(this);
        _activeToggle.Bind(viewModel.ToggleActive).AddTo(this);
        _activeToggle.BindTooltip(viewModel.ToggleActiveDescription).AddTo(this);
        // The title text is assigned once per bind rather than bound, so it shows Name as it was
        // when Bind ran.
        _titleLabel.text = viewModel.Name;
        _titleLabel.BindLeftClick(() => viewModel.Focus()).AddTo(this);
        _titleLabel.BindTooltip(viewModel.Description).AddTo(this);
        _selectNextButton.Bind(viewModel.SelectNext).AddTo(this);
        _selectNextButton.BindTooltip(viewModel.SelectNextDescription);
        _selectPreviousButton.Bind(viewModel.SelectPrevious).AddTo(this);
        _selectPreviousButton.BindTooltip(viewModel.SelectPreviousDescription);

        // Bind sub-views
        _fire.As<FireView>().Bind(viewModel.FireViewModel).AddTo(this);
        // Each child container is cast with As to its own view type and bound to the matching
        // child view model, and the child's disposable is added to this view's.
        _nightHornAutomation.As<NightHornAutomationView>().Bind(viewModel.NightHornAutomationViewModel).AddTo(this);
        _shouldKillLocustHives.As<ShouldKillLocustHivesView>().Bind(viewModel.ShouldKillLocustHivesViewModel).AddTo(this);
        _agents.As<AgentsView>().Bind(viewModel.AgentsViewModel).AddTo(this);
        _ritual.As<RitualView>().Bind(viewModel.RitualViewModel).AddTo(this);
        _medicineDistributions.As<MedicineDistributionsView>().Bind(viewModel.MedicineDistributionsViewModel).AddTo(this);
        _footer.As<FooterView>().Bind(viewModel.FooterViewModel).AddTo(this);
        _descriptionContainer.As<DescriptionView>().Bind(viewModel.DescriptionViewModel).AddTo(this);
        _journeyContainer.As<JourneyView>().Bind(viewModel.JourneyViewModel).AddTo(this);
        _tradeRouteContainer.As<TradeRouteView>().Bind(viewModel.TradeRouteViewModel).AddTo(this);
        // The lambdas create a new icon view each time the list binding asks for one; the perk
        // binding names IPerkIconViewModel explicitly as the element type.
        _buildingPerks.Bind<IPerkIconViewModel>(viewModel.BuildingPerkIconViewModels, () => new PerkIconView()).AddTo(this);
        _buildingUpgrades.Bind(viewModel.UpgradeIconViewModels, () => new BuildingUpgradeIconView()).AddTo(this);
        _buildingProgressBarContainer.As<ProgressBarView>()
            .Bind(viewModel.ProgressBarViewModel)
            .AddTo(this);
        _resourceCounterContainer.As<ResourceCounterView>()
            .Bind(viewModel.ResourceCounterViewModel)
            .AddTo(this);
        _shepherdsGateway.As<ShepherdsGatewayView>()
            .Bind(viewModel.ShepherdsGatewayViewModel)
            .AddTo(this);

        // Written on every bind, so each building selection, and each return from agent picking,
        // leaves one log entry.
        Logger.LogInfo($"Displaying view for {viewModel.Building})");
        // The view is its own disposable; the controller adds it to the per-mode container, so the
        // next mode switch or selection disposes it.
        return this;
    }
}
