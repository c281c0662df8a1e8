/*
 * Keeps the selected-trade-route window bound to whichever trade route the selection service
 * reports. Initialize registers the window's show and hide handling for its UI element id. Once
 * the UI document exists, OnUiElementCreated subscribes to selection changes on the main thread.
 * Each non-null route resets the passenger sub-controller and rebinds the view to a fresh view
 * model built from the injected services. The subscription lives as long as the UI document's game
 * object, and so do the disposables of the current binding.
 */
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.UI.SelectedTradeRoute.Passengers;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SelectedTradeRoute {
    public class SelectedTradeRouteController : UiElementController, IInitializable {
        [Inject]
        private IUIElementService _uiElementService;

        [Inject]
        private ISelectedTradeRouteService _selectedTradeRouteService;

        [Inject]
        private IResourceAccountService _resourceAccountService;

        [Inject]
        private PassengerSelectionSubController _passengerSelectionSubController;

        [Inject]
        private IPerkService _perkService;

        [Inject]
        private IAgentService _agentService;

        /// <summary>
        /// Resolved only when Value is read, which happens in OnUiElementCreated after the UI
        /// document exists.
        /// </summary>
        [Inject]
        private ILazyInject<IUIZIndexController> _uiZIndexController;

        public void Initialize() {
            SetupWindowShowHideEvents(UIElementId.SelectedTradeRoute);
        }

        protected override void OnUiElementCreated() {
            var disposables = new CompositeDisposable().AddTo(UIDocumentGameObject);
            _selectedTradeRouteService.OnSelectionChangedAsObservable()
                .SmartObserveOnMainThread()
                .Select(tuple => tuple.Item2)
                .Where(tradeRoute => tradeRoute != null)
                .Subscribe(tradeRoute => {
                    // Clearing disposes the previous view binding, so its subscriptions stop
                    // before the new route is bound. Without it, each selection would stack
                    // another live binding on the same view.
                    disposables.Clear();
                    _passengerSelectionSubController.Initialize(tradeRoute);

                    Root.As<SelectedTradeRouteView>().Bind(new SelectedTradeRouteViewModel(
                        _uiElementService,
                        _passengerSelectionSubController,
                        _selectedTradeRouteService,
                        _resourceAccountService,
                        _perkService,
                        _agentService,
                        tradeRoute
                    )).AddTo(disposables);
                })
                .AddTo(UIDocumentGameObject);

            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }

        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.SelectedTradeRoute;
    }
}
