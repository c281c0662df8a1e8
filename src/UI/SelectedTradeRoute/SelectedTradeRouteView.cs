/*
 * Fills the selected-trade-route window from a SelectedTradeRouteViewModel. Each field is looked
 * up in the visual tree by the name in its Q attribute. Bind writes the fixed texts once and shows
 * or hides each pair of arrow buttons from the view model's flags, wiring their clicks. It fills
 * the two trade-resource containers with views made by the injected factory, and binds the
 * passenger slots and the toggle button. Every binding is added to the view itself, which Bind
 * returns as the disposable, so disposing it ends them together.
 */
using System;
using RALVALOR.Game.UI.Agents.Slots;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.SelectedTradeRoute {
    public class SelectedTradeRouteView : View<SelectedTradeRouteViewModel> {
        [Inject]
        private ViewFactory<TradeResourceView> _tradeResourceViewFactory;

        [Q("title")] private Label _titleLabel;
        [Q("from.quadrant")] private Label _fromQuadrantLabel;
        [Q("from.select-previous-quadrant")] private Button _fromSelectPreviousQuadrantButton;
        [Q("from.select-next-quadrant")] private Button _fromSelectNextQuadrantButton;
        [Q("from.trade-resources")] private VisualElement _fromTradeResources;
        [Q("from.resources-title")] private Label _fromResourcesTitle;
        [Q("passengers-title")] private Label _passengersTitle;
        [Q("from.resources-description")] private Label _fromResourcesDescription;
        /// <summary>
        /// Queried by the name agent-slots and cast to AgentSlotsView in Bind.
        /// </summary>
        [Q("agent-slots")] private VisualElement _passengers;
        [Q("trade-post")] private Label _tradePostName;
        [Q("select-previous-trade-post")] private Button _selectPreviousTradePostButton;
        [Q("select-next-trade-post")] private Button _selectNextTradePostButton;
        [Q("to.quadrant")] private Label _toQuadrantLabel;
        [Q("to.select-previous-quadrant")] private Button _toSelectPreviousQuadrantButton;
        [Q("to.select-next-quadrant")] private Button _toSelectNextQuadrantButton;
        [Q("to.trade-resources")] private VisualElement _toTradeResources;
        [Q("to.resources-title")] private Label _toResourcesTitle;
        [Q("toggle-route")] private Button _toggleRouteButton;

        public override IDisposable Bind(SelectedTradeRouteViewModel viewModel) {
            // Plain assignments like this are read once per Bind and do not follow later changes
            // in the view model.
            _titleLabel.text = viewModel.Title;
            _fromQuadrantLabel.text = viewModel.FromQuadrant;
            // The same flag drives both arrows, so previous and next are shown or hidden together.
            _fromSelectPreviousQuadrantButton
                .SetDisplay(viewModel.CanChangeFromQuadrant)
                .Bind(viewModel.SelectPreviousFromQuadrant)
                .AddTo(this);
            _fromSelectNextQuadrantButton
                .SetDisplay(viewModel.CanChangeFromQuadrant)
                .Bind(viewModel.SelectNextFromQuadrant)
                .AddTo(this);

            _fromResourcesTitle.text = viewModel.ResourcesTitle;
            _fromResourcesDescription.text = viewModel.ResourcesDescription;

            // The factory's Create is handed to Bind as the way to build a child view for each
            // trade-resource view model.
            _fromTradeResources
                .Bind(viewModel.FromTradeResourceViewModels, _tradeResourceViewFactory.Create)
                .AddTo(this);

            _passengersTitle.text = viewModel.PassengersTitle;
            _passengers
                .As<AgentSlotsView>()
                .Bind(viewModel.PassengerSlotsViewModel)
                .AddTo(this);

            _tradePostName.text = viewModel.TradePostName;
            _selectPreviousTradePostButton
                .SetDisplay(viewModel.CanChangeTradePost)
                .Bind(viewModel.SelectPreviousTradePost)
                .AddTo(this);
            _selectNextTradePostButton
                .SetDisplay(viewModel.CanChangeTradePost)
                .Bind(viewModel.SelectNextTradePost)
                .AddTo(this);

            // Unlike the from quadrant, the target quadrant label is bound rather than assigned,
            // so it can follow changes the view model reports.
            _toQuadrantLabel
                .Bind(viewModel.ToQuadrant)
                .AddTo(this);
            _toSelectPreviousQuadrantButton
                .SetDisplay(viewModel.CanChangeToQuadrant)
                .Bind(viewModel.SelectPreviousToQuadrant)
                .AddTo(this);
            _toSelectNextQuadrantButton
                .SetDisplay(viewModel.CanChangeToQuadrant)
                .Bind(viewModel.SelectNextToQuadrant)
                .AddTo(this);

            // The to side reuses the from side's ResourcesTitle and has no description label of
            // its own.
            _toResourcesTitle.text = viewModel.ResourcesTitle;

            _toTradeResources
                .Bind(viewModel.ToTradeResourceViewModel, _tradeResourceViewFactory.Create)
                .AddTo(this);

            // Three separate bindings give the toggle button its enabled state, its click action
            // and its label.
            _toggleRouteButton.BindEnabled(viewModel.ToggleRoutButtonEnabled).AddTo(this);
            _toggleRouteButton.Bind(viewModel.ToggleRoute).AddTo(this);
            _toggleRouteButton.Bind(viewModel.ToggleRouteButtonLabel).AddTo(this);

            // Returning the view lets the controller add it to its disposables and dispose all of
            // the bindings above when another route is selected.
            return this;
        }
    }
}
