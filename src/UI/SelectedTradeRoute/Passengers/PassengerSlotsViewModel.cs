/*
 * Turns a trade route's passenger state into slot view models for the UI. Both slot streams
 * re-emit on every route change. Filled slots are built from the route's passengers and empty
 * slots from the spare capacity. Filled slots either send their agent to the shared sub-controller
 * for replacement or remove it from the route, and empty slots start a fresh selection. The picker
 * view model is created on demand with the same services.
 */
namespace RALVALOR.Game.UI.SelectedTradeRoute.Passengers {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Core.Audio.Fabric;
    using Core.Models.Agents;
    using Core.Models.Perks.Services;
    using Core.Models.TradeRoutes;
    using UI.Agents.Slots;
    using RALVALOR.Game.UI.Agents.Cards;
    using UniRx;

    public class PassengerSlotsViewModel : AgentSlotsViewModel {
        public PassengerSlotsViewModel(
            IAgentService agentService,
            IPerkService perkService,
            ITradeRoute tradeRoute,
            PassengerSelectionSubController passengerSelectionSubController) {
            _agentService                   = agentService;
            _perkService                    = perkService;
            _tradeRoute                     = tradeRoute;
            _passengerSelectionSubController = passengerSelectionSubController;
        }

        private readonly IAgentService _agentService;
        private readonly IPerkService  _perkService;
        private readonly ITradeRoute   _tradeRoute;

        private readonly PassengerSelectionSubController _passengerSelectionSubController;

        public override IObservable<IEnumerable<AgentSlotViewModel>> AgentSlotsViewModels {
            get {
                // Each emission yields a lazily built sequence, so new slot view models are
                // created whenever that sequence is enumerated.
                return _tradeRoute.OnChangedAsObservable().Select(tradeRoute =>
                    tradeRoute.Passengers.Select(agent => new AgentSlotViewModel(
                        agent,
                        _perkService,
                        () => {
                            // The first callback plays the remove sound and asks the
                            // sub-controller to replace this agent.
                            FabricEventManager.PostEvent(FabricEventName.UserInterface_Agent_Remove);
                            _passengerSelectionSubController.StartReplacement(agent);
                        },
                        () => {
                            // The second callback plays the toggle sound and drops the agent from
                            // the route's passengers.
                            FabricEventManager.PostEvent(
                                FabricEventName.UserInterface_TradeRoutes_Toggled);
                            _tradeRoute.RemovePassenger(agent);
                        })));
            }
        }

        public override IObservable<IEnumerable<AgentSlotEmptyViewModel>>
            AgentSlotsEmptyViewModels {
            get {
                return _tradeRoute.OnChangedAsObservable().Select(tradeRoute => {
                    // Free slots are the total slots minus the next trade's passengers, e.g. 3
                    // slots with 1 passenger gives 2 empty slots.
                    var count = tradeRoute.NumberOfPassengerSlots -
                                tradeRoute.NextTrade.Passengers.Count;
                    // Every empty slot shares the same StartSelection callback.
                    return Enumerable.Range(0, count)
                        .Select(_ => new AgentSlotEmptyViewModel(
                            _passengerSelectionSubController.StartSelection));
                });
            }
        }

        public override AgentCardsViewModel SelectAgentSlotsViewModel {
            get {
                return new SelectPassengerSlotsViewModel(
                    _agentService,
                    _perkService,
                    _tradeRoute,
                    _passengerSelectionSubController);
            }
        }
    }
}
