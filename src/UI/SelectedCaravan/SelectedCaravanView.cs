/*
 * Binds a caravan view model to a UI Toolkit panel. Static text is copied once, while observable
 * values, click handlers and element lists are subscribed, and each subscription is tied to the
 * view with AddTo. Injected factories create one child view per trade resource and per passenger
 * portrait. The root element gets a class named after the caravan type, so styling can differ by
 * type.
 */
using System;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.UI;
using RALVALOR.Core.Localization;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Audio;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Game.UI.Agents;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.UI.SelectedTradeRoute;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.SelectedCaravan
{
    public class SelectedCaravanView : View<SelectedCaravanViewModel>
    {
        /// <summary>
        /// These factories are passed as the item-creation delegates to the list bindings below,
        /// one for passenger portraits and one for trade resource rows.
        /// </summary>
        [Inject] private ViewFactory<AgentPortraitView> _agentPortraitViewFactory;
        [Inject] private ViewFactory<TradeResourceView> _tradeResourceViewFactory;

        [Q("root")] private VisualElement _root;
        [Q("caravan-name")] private Label _caravanNameLabel;
        [Q("current-behaviour-step")]private Label _currentBehaviourStep;
        [Q("select-next")] private Button _selectNextButton;
        [Q("select-previous")] private Button _selectPreviousButton;
        [Q("origin")] private Label _originLabel;
        [Q("destination")] private Label _destinationLabel;
        [Q("trade-resources")] private VisualElement _tradeResource;
        [Q("trade-resources.outbound-trade-resources")] private VisualElement _outboundTradeResource;
        [Q("trade-resources.inbound-trade-resources")] private VisualElement _inboundTradeResource;
        [Q("resource-storage")] private Label _resourceStorageLabel;
        [Q("open-trade-route-button")] private Button _openTradeRouteButton;
        [Q("passengers-title")] private Label _passengersTitleLabel;
        [Q("passengers")]private VisualElement _passengers;
        [Q("agents-description")] private Label _agentsDescription;
        
        public override IDisposable Bind( SelectedCaravanViewModel viewModel)
        {
            // Every caravan type class is removed before the current one is added, so rebinding
            // this view to a caravan of another type leaves exactly one type class on the root.
            _root.RemoveFromClassList(viewModel.TypeClassNamesToRemove);
            _root.AddToClassList(viewModel.TypeClassName);
            
            // Name, origin, destination, passenger title and agents description are read once at
            // bind time and do not update afterwards; the fields bound to observables do.
            _caravanNameLabel.text = viewModel.CaravanName;
            _caravanNameLabel.BindLeftClick(viewModel.Focus).AddTo(this);

            _currentBehaviourStep.Bind(viewModel.CurrentBehaviorStep).AddTo(this);
            
            // Visibility of the cycling buttons is fixed at bind time from a plain bool rather
            // than an observable.
            _selectNextButton.SetDisplay(viewModel.CanSelectNextOrPrevious);
            _selectNextButton.Bind(viewModel.SelectNext).AddTo(this);
            // Tooltips receive the description delegates, so the text, including the hotkey, is
            // built each time a delegate is called rather than at bind time.
            _selectNextButton.BindTooltip(viewModel.SelectNextDescription, false);
            
            _selectPreviousButton.SetDisplay(viewModel.CanSelectNextOrPrevious);
            _selectPreviousButton.Bind(viewModel.SelectPrevious).AddTo(this);
            _selectPreviousButton.BindTooltip(viewModel.SelectPreviousDescription, false);
            
            _originLabel.text = viewModel.Origin;
            _destinationLabel.text = viewModel.Destination;
            
            // The whole trade-resources block shows only while the view model reports a nonzero
            // amount; the base view model always reports false.
            _tradeResource.BindDisplay(viewModel.HasTradeResources).AddTo(this);
            // Each emitted sequence of trade resource view models is turned into child views
            // through the factory's Create method.
            _outboundTradeResource.Bind(viewModel.OutboundTradeResources, _tradeResourceViewFactory.Create)
                .AddTo(this);
            _inboundTradeResource.Bind(viewModel.InboundTradeResources, _tradeResourceViewFactory.Create)
                .AddTo(this);
            
            _resourceStorageLabel.Bind(viewModel.ResourceStorage).AddTo(this);
            
            // The button's enabled state follows an observable, so for trade caravans it tracks
            // quadrant unlocks while the panel is bound.
            _openTradeRouteButton.BindEnabled(viewModel.CanOpenTradeRoute).AddTo(this);
            _openTradeRouteButton.Bind(viewModel.OpenTradeRoute).AddTo(this);

            // Title and portrait list share the HasPassengers stream, so they appear and disappear
            // together.
            _passengersTitleLabel.BindDisplay(viewModel.HasPassengers).AddTo(this);
            _passengersTitleLabel.text = viewModel.PassengersTitle;
            _passengers.BindDisplay(viewModel.HasPassengers).AddTo(this);
            _passengers.Bind(viewModel.Passengers, _agentPortraitViewFactory.Create).AddTo(this);
            _agentsDescription.text = viewModel.AgentsDescription;
            
            // Returns the view itself, the same object every AddTo subscription above was added
            // to.
            return this;
        }
    }
}
