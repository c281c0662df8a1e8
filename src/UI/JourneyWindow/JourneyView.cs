/*
 * Assembles the journey window by binding its root element and each named child element to the
 * matching part of a JourneyViewModel. The root receives CSS classes for the journey status, the
 * event status and a concluded state. Each child element is cast to its own view type and bound to
 * a sub view-model, and every resulting binding is registered with this view. Two inventory titles
 * are copied once as plain text, and an injected factory binds the agents stage. The factory field
 * comes from Zenject injection and must be set before Bind runs.
 */
using System;
using RALVALOR.Game.UI.AgentsStage;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.JourneyWindow
{
    public class JourneyView : View<JourneyViewModel>
    {
        /// <summary>
        /// Filled by Zenject injection rather than a Q lookup; Bind dereferences it, so injection
        /// has to happen first.
        /// </summary>
        [Inject]
        private AgentsStageViewFactory _agentsStageViewFactory;
        
        [Q("root")]
        private VisualElement _root;
        [Q("headline")]
        private VisualElement _headline;
        [Q("header")]
        private VisualElement _header;
        [Q("background-image")]
        private VisualElement _backgroundImage;
        /// <summary>
        /// The element named agent-slots is stored as _explorers and later bound as an agent slots
        /// view.
        /// </summary>
        [Q("agent-slots")]
        private VisualElement _explorers;
        [Q("journey-inventory-slots")]
        private VisualElement _journeyInventorySlots;
        /// <summary>
        /// Named global-resources in the layout but used as the center account inventory, bound to
        /// CenterAccountInventoryViewModel.
        /// </summary>
        [Q("global-resources-inventory-slots")]
        private VisualElement _centerAccountInventorySlots;
        [Q("global-resources-inventory-title")]
        private Label _centerAccountInventoryTitleLabel;
        [Q("inventory-title")]
        private Label _inventoryTitleLabel;
        [Q("rewards-inventory-slots")]
        private VisualElement _rewardsInventorySlots;
        /// <summary>
        /// The element named inventory is bound to the stats view, not to an inventory view.
        /// </summary>
        [Q("inventory")]
        private VisualElement _inventory;
        [Q("journey-loadout")]
        private VisualElement _journeyLoadout;
        [Q("journey-started")]
        private VisualElement _journeyStarted;
        [Q("journey-event")]
        private VisualElement _journeyEvent;
        [Q("journey-finished-reached-home")]
        private VisualElement _journeyFinishedReachedHome;
        [Q("rewards-splash")] 
        private VisualElement _rewardsSplash;
        [Q("journey-finished-all-died")]
        private VisualElement _journeyFinishedAllDied;

        public override IDisposable Bind(JourneyViewModel viewModel)
        {
            // The predicate keeps the two class families apart: a class such as
            // journey-event-status-x does not start with journey-status-, so it is not matched
            // here.
            _root.BindClass(viewModel.StatusClassName, className => className.StartsWith("journey-status-"))
                .AddTo(this);

            _root.BindClass(viewModel.EventStatusClassName, className => className.StartsWith("journey-event-status-"))
                .AddTo(this);
            
            // Bound without a predicate, unlike the two status bindings above.
            _root.BindClass(viewModel.ConcludedClassName)
                .AddTo(this);

            // Each child element is taken as its own view type and bound to the sub view-model for
            // the same role; the returned disposable joins this view's bindings through AddTo.
            _backgroundImage.As<Backgrounds.BackgroundView>()
                .Bind(viewModel.BackgroundViewModel)
                .AddTo(this);
            
            _headline.As<Headline.JourneyHeadlineView>()
                .Bind(viewModel.HeadlineViewModel)
                .AddTo(this);
            
            _header.As<JourneyHeaderView>()
                .Bind(viewModel.HeaderViewModel)
                .AddTo(this);
            
            _explorers.As<Agents.Slots.AgentSlotsView>()
                .Bind(viewModel.AgentSlotsViewModel)
                .AddTo(this);

            // Both titles are assigned once at Bind time and do not follow later changes in the
            // view model's values.
            _inventoryTitleLabel.text = viewModel.InventoryTitle;
            _centerAccountInventoryTitleLabel.text = viewModel.InventoryGlobalResourceTitle;
            
            _journeyInventorySlots.As<JourneyWindow.Inventory.JourneyInventoryView>()
                .Bind(viewModel.JourneyInventorySlotsViewModel)
                .AddTo(this);
            
            // The same JourneyInventoryView type serves both the journey inventory and the
            // center-account inventory, fed by different view models.
            _centerAccountInventorySlots.As<JourneyWindow.Inventory.JourneyInventoryView>()
                .Bind(viewModel.CenterAccountInventoryViewModel)
                .AddTo(this);

            _rewardsInventorySlots.As<JourneyWindow.Inventory.JourneyRewardsInventoryView>()
                .Bind(viewModel.RewardsInventoryViewModel)
                .AddTo(this);
            
            _inventory.As<JourneyWindow.Stats.JourneyStatsView>()
                .Bind(viewModel.StatsViewModel)
                .AddTo(this);

            _journeyLoadout.As<JourneyWindow.Loadout.JourneyLoadoutView>()
                .Bind(viewModel.JourneyLoadoutViewModel)
                .AddTo(this);
            
            _journeyEvent.As<JourneyWindow.Events.JourneyEventView>()
                .Bind(viewModel.EventViewModel)
                .AddTo(this);
            
            _journeyFinishedReachedHome.As<JourneyWindow.FinishedReachedHome.JourneyFinishedReachedHomeView>()
                .Bind(viewModel.FinishedReachedHomeViewModel)
                .AddTo(this);
            
            _rewardsSplash.As<JourneyWindow.RewardsSplash.JourneyRewardsSplashView>()
                .Bind(viewModel.RewardsSplashViewModel)
                .AddTo(this);
            
            _journeyFinishedAllDied.As<JourneyWindow.FinishedAllDied.JourneyFinishedAllDiedView>()
                .Bind(viewModel.FinishedAllDiedViewModel)
                .AddTo(this);
            
            _journeyStarted.As<JourneyWindow.Started.JourneyStartedView>()
                .Bind(viewModel.StartedViewModel)
                .AddTo(this);

            // The agents stage is bound through the injected factory, with a lambda that reads
            // BackgroundId from its argument.
            _agentsStageViewFactory.Bind(viewModel.AgentsStageViewModel, v => v.BackgroundId)
                .AddTo(this);
            
            // Returns the view as the single disposable for every binding added above.
            return this;
        }
    }
}
