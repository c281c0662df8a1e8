/*
 * Backs the selected trade route panel with text, selectors and live streams built around one
 * ITradeRoute. Switching the origin quadrant or the trade post goes through
 * ISelectedTradeRouteService. Destination switching, resources, passengers and starting or
 * stopping act on the route itself. Plain text such as the title is computed on each access, while
 * values that depend on route state are exposed as observables driven by the route's change
 * stream. Every user action posts a Fabric sound event before it changes state.
 */
namespace RALVALOR.Game.UI.SelectedTradeRoute {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Core.Audio.Fabric;
    using Core.Localization;
    using Core.Models.Agents;
    using Core.Models.Buildings;
    using Core.Models.Perks.Services;
    using Core.Models.Quadrants;
    using Core.Models.ResourceStorages;
    using Core.Models.TradeRoutes;
    using Core.UI;
    using Core.Util;
    using Core.Util.UniRx;
    using UI.Agents.Slots;
    using UI.SelectedTradeRoute.Passengers;
    using UniRx;
    using UnityEngine;

    public class SelectedTradeRouteViewModel {
        private readonly IUIElementService                 _uiElementService;
        private readonly PassengerSelectionSubController   _passengerSelectionSubController;
        private readonly ISelectedTradeRouteService        _selectedTradeRouteService;
        private readonly IResourceAccountService           _resourceAccountService;
        private readonly IPerkService                      _perkService;
        private readonly IAgentService                     _agentService;
        private readonly ITradeRoute                       _tradeRoute;

        public SelectedTradeRouteViewModel(
            IUIElementService uiElementService,
            PassengerSelectionSubController passengerSelectionSubController,
            ISelectedTradeRouteService selectedTradeRouteService,
            IResourceAccountService resourceAccountService,
            IPerkService perkService,
            IAgentService agentService,
            ITradeRoute tradeRoute) {
            _uiElementService               = uiElementService;
            _passengerSelectionSubController = passengerSelectionSubController;
            _selectedTradeRouteService      = selectedTradeRouteService;
            _resourceAccountService         = resourceAccountService;
            _perkService                    = perkService;
            _agentService                   = agentService;
            _tradeRoute                     = tradeRoute;
        }

        /// <summary>
        /// Localization keys for the panel's fixed headings, all in the selected-trade-route table.
        /// </summary>
        private static readonly LocaKey ResourcesTitleLocaKey = new LocaKey(
            TableReferenceId.UserInterface_SelectedTradeRoute,
            "Resources.title");
        public static readonly LocaKey PassengersTitleLocaKey = new LocaKey(
            TableReferenceId.UserInterface_SelectedTradeRoute,
            "Passengers.title");
        private static readonly LocaKey ResourcesDescriptionLocaKey = new LocaKey(
            TableReferenceId.UserInterface_SelectedTradeRoute,
            "Resources.description");

        public string Title {
            get {
                // The localized panel name followed by the route id and passed through ToAllcaps;
                // with id 3 the text ends in " 3".
                return $"{UIElementId.SelectedTradeRoute.ToNameLocaKey().Localize()} {_tradeRoute.Id}".ToAllcaps();
            }
        }

        public string TradePostName {
            get {
                // Same pattern as Title, but with the trade post building name and no caps
                // conversion.
                return $"{BuildingType.TradePost.ToNameLocaKey().Localize()} {_tradeRoute.Id}";
            }
        }

        public string FromQuadrant {
            get {
                // The origin is the quadrant of the route's own building, not a value held on the
                // route.
                return _tradeRoute.Building.QuadrantId.ToNameLocaKey().Localize();
            }
        }

        public string ResourcesTitle {
            get { return ResourcesTitleLocaKey.Localize(); }
        }

        public string ResourcesDescription {
            get { return ResourcesDescriptionLocaKey.Localize(); }
        }

        public string PassengersTitle {
            get { return PassengersTitleLocaKey.Localize(); }
        }

        public IObservable<string> ToQuadrant {
            get {
                // Re-localized on each route change, so a new destination updates the label.
                return _tradeRoute.OnChangedAsObservable().Localize(
                    tradeRoute => tradeRoute.NextTrade.Destination.ToNameLocaKey().Localize());
            }
        }

        public bool CanChangeFromQuadrant {
            get { return _selectedTradeRouteService.CanChangeQuadrant; }
        }

        /// <summary>
        /// Origin switching goes through the selection service and is guarded by
        /// CanChangeFromQuadrant.
        /// </summary>
        public void SelectNextFromQuadrant() {
            FabricEventManager.PostEvent(FabricEventName.UserInterface_SelectDirectionChevron_Changed);
            _selectedTradeRouteService.SelectNextQuadrant();
        }

        public void SelectPreviousFromQuadrant() {
            FabricEventManager.PostEvent(FabricEventName.UserInterface_SelectDirectionChevron_Changed);
            _selectedTradeRouteService.SelectPreviousQuadrant();
        }

        public bool CanChangeToQuadrant {
            get { return _tradeRoute.CanChangeQuadrant; }
        }

        /// <summary>
        /// Destination switching acts on the route itself, which is the source ToQuadrant follows,
        /// and is guarded by CanChangeToQuadrant.
        /// </summary>
        public void SelectNextToQuadrant() {
            FabricEventManager.PostEvent(
                FabricEventName.UserInterface_SelectDirectionChevron_Changed);
            _tradeRoute.NextQuadrant();
        }

        public void SelectPreviousToQuadrant() {
            FabricEventManager.PostEvent(
                FabricEventName.UserInterface_SelectDirectionChevron_Changed);
            _tradeRoute.PreviousQuadrant();
        }

        public bool CanChangeTradePost {
            get { return _selectedTradeRouteService.CanChangeSelection; }
        }

        /// <summary>
        /// Moves the panel to another trade post through the selection service, guarded by
        /// CanChangeTradePost.
        /// </summary>
        public void SelectNextTradePost() {
            FabricEventManager.PostEvent(
                FabricEventName.UserInterface_SelectDirectionChevron_Changed);
            _selectedTradeRouteService.SelectNext();
        }

        public void SelectPreviousTradePost() {
            FabricEventManager.PostEvent(
                FabricEventName.UserInterface_SelectDirectionChevron_Changed);
            _selectedTradeRouteService.SelectPrevious();
        }

        public IEnumerable<TradeResourceViewModel> FromTradeResourceViewModels {
            get {
                // Outbound side: one entry for each resource type flagged for trade routes,
                // reading the origin quadrant's account and the next trade's outbound resources.
                // The sequence is lazy and not tied to route changes, so it reflects the route's
                // next trade at the time it is enumerated.
                return Enums.GetValues<ResourceType>()
                    .Where(t => t.IsIncludedInTradeRoutes())
                    .Select(type => new TradeResourceViewModel(
                        type,
                        _resourceAccountService.GetAccount(_tradeRoute.Building.QuadrantId),
                        _tradeRoute.NextTrade.OutboundResources));
            }
        }

        public PassengerSlotsViewModel PassengerSlotsViewModel {
            get {
                // Each access builds a new instance that shares this panel's route and
                // sub-controller.
                return new PassengerSlotsViewModel(
                    _agentService,
                    _perkService,
                    _tradeRoute,
                    _passengerSelectionSubController);
            }
        }

        public IObservable<IEnumerable<TradeResourceViewModel>> ToTradeResourceViewModel {
            get {
                // Inbound side, rebuilt on each route change so the account follows the current
                // destination; the emitted value is ignored and the fields are read instead.
                return _tradeRoute.OnChangedAsObservable().Select(
                    _ => Enums.GetValues<ResourceType>()
                        .Where(t => t.IsIncludedInTradeRoutes())
                        .Select(type => new TradeResourceViewModel(
                            type,
                            _resourceAccountService.GetAccount(_tradeRoute.NextTrade.Destination),
                            _tradeRoute.NextTrade.InboundResources)));
            }
        }

        public IObservable<bool> ToggleRoutButtonEnabled {
            get {
                // CombineLatest emits only after all three streams have emitted once, and then on
                // any of them; the tuple serves only as a trigger.
                return _tradeRoute.OnChangedAsObservable()
                    .CombineLatest(
                        _tradeRoute.NextTrade.InboundResources.OnTradeResourcesChangedAsObservable(),
                        _tradeRoute.NextTrade.OutboundResources.OnTradeResourcesChangedAsObservable(),
                        (a, b, c) => Tuple.Create(a, b, c))
                    .Select(_ =>
                        _tradeRoute.Status == TradeRouteStatus.Started ||
                        _tradeRoute.CanStart || _tradeRoute.Passengers.Count > 0);
            }
        }

        public IObservable<string> ToggleRouteButtonLabel {
            get {
                return _tradeRoute.OnChangedAsObservable().Localize(
                    tradeRoute => tradeRoute.Status.ToActionLocaKey().Localize());
            }
        }

        public void ToggleRoute() {
            FabricEventManager.PostEvent(FabricEventName.UserInterface_TradeRoutes_Toggled);
            // Only a stopped route is started, and starting also closes this panel; any other
            // status stops the route.
            if (_tradeRoute.Status == TradeRouteStatus.Stopped) {
                _tradeRoute.StartRoute();
                _uiElementService.HideUiElement(UIElementId.SelectedTradeRoute);
            }
            else {
                _tradeRoute.StopRoute();
            }
        }
    }
}
