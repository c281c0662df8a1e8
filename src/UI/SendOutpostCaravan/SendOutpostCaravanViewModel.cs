/*
 * Backs the popup that picks agents for an outpost caravan to a given quadrant. The constructor
 * turns eligible active agents into agent cards once. Each card gets a callback that fires a
 * shared subject, and a check, AgentCanBeSelected, that limits picks to the caravan capacity. The
 * remaining and selected lists, their counts and the send check are all recomputed from that
 * subject, starting with one value so a subscriber sees the current state at once.
 * SendOutpostCaravan acts only when the quadrant allows it, then creates the caravan from the
 * outpost with the selected agents and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Agents.Cards;
using UniRx;

namespace RALVALOR.Game.UI.SendOutpostCaravan {
    public class SendOutpostCaravanViewModel {
        private static readonly LocaKey ExploreLocaKey =
            new LocaKey(TableReferenceId.UI, "outpostCaravan.explore");

        private static readonly LocaKey SendOutpostCaravanDescriptionLocaKey =
            new LocaKey(TableReferenceId.UI, "outpostCaravan.send-description");

        public static readonly LocaKey SendOutpostCaravanLocaKey =
            new LocaKey(TableReferenceId.UI, "outpostCaravan.send");

        private readonly IQuadrant _quadrant;
        private readonly IUIElementService _uiElementService;
        private readonly ICaravanService _caravanService;
        private readonly List<AgentCardViewModel> _allAgentViewModels;

        /// <summary>
        /// Carries no data; an emission only signals that something changed, and every observable
        /// below recomputes from the cards' Selected values.
        /// </summary>
        private readonly ISubject<Unit> _selectionChanged = new Subject<Unit>();

        public SendOutpostCaravanViewModel(
            IQuadrant quadrant,
            IAgentService agentService,
            IUIElementService uiElementService,
            ICaravanService caravanService,
            IPerkService perkService
        ) {
            _quadrant = quadrant;
            _uiElementService = uiElementService;
            _caravanService = caravanService;
            // Descending order on a bool puts true first, so agents whose AssignedBuilding is
            // empty come before assigned ones. OrderBy is stable, so the active list's order holds
            // within each group. The list is fixed here, and later changes to the active agents
            // are not reflected.
            _allAgentViewModels = agentService.ActiveAgents
                .OrderByDescending(agent => agent.AssignedBuilding.IsEmpty)
                .Where(agent => agent.CanBeSentOnOutpostCaravan)
                .Select(agent => new AgentCardViewModel(
                    perkService,
                    agent,
                    () => _selectionChanged.OnNext(Unit.Default),
                    AgentCanBeSelected,
                    AgentCardType.ExtendedCompact
                ))
                .ToList();
        }

        public string Title => (ExploreLocaKey.Localize() + " " + _quadrant.Id.ToNameLocaKey().Localize()).ToAllcaps();

        /// <summary>
        /// Where is deferred, so each emitted sequence reads Selected when it is enumerated, not
        /// when it is emitted.
        /// </summary>
        public IObservable<IEnumerable<AgentCardViewModel>> RemainingAgentViewModels => _selectionChanged
            .StartWith(Unit.Default)
            .Select(_ => _allAgentViewModels.Where(viewModel => !viewModel.Selected.Value));

        public IObservable<string> RemainingAgentsCount => RemainingAgentViewModels
            .Select(viewModels => $"{viewModels.Count()}");

        /// <summary>
        /// Counts all eligible cards, selected or not, as fixed at construction.
        /// </summary>
        public string RemainingAgentsCapacity => $"{_allAgentViewModels.Count}";
        public IObservable<IEnumerable<AgentCardViewModel>> SelectedAgentViewModels => _selectionChanged
            .StartWith(Unit.Default)
            .Select(_ => _allAgentViewModels.Where(viewModel => viewModel.Selected.Value));

        private IObservable<int> SelectedAgentsCountAsInt => SelectedAgentViewModels
            .Select(viewModels => viewModels.Count());

        public IObservable<string> SelectedAgentsCount => SelectedAgentsCountAsInt
            .Select(count => $"{count}");

        public string SelectedAgentsCapacity => $"{CaravanCapacity}";
        public string Description => SendOutpostCaravanDescriptionLocaKey.Localize();
        public string SelectedQuadrantName => _quadrant.Id.ToNameLocaKey().Localize();
        public string RemainingQuadrantName => QuadrantId.Outpost.ToNameLocaKey().Localize();
        public string SendButtonLabel => SendOutpostCaravanLocaKey.Localize();

        /// <summary>
        /// CombineLatest emits only after both the quadrant's change stream and the selection
        /// stream have produced a value. The selection side has a value at once because of
        /// StartWith.
        /// </summary>
        public IObservable<bool> CanSendOutpostCaravan =>
            _quadrant.OnChangedAsObservable().Select(q => q.CanSendOutpostCaravan)
                .CombineLatest(
                    NumberOfSelectedAgentsValid,
                    (canSendOutpostCaravan, anyAgentIsSelected) => canSendOutpostCaravan && anyAgentIsSelected);

        /// <summary>
        /// True for 1 to CaravanCapacity selected cards. With a capacity of 3, counts of 0 and 4
        /// give false and 2 gives true, so the combined flag needs more than just any selection.
        /// </summary>
        private IObservable<bool> NumberOfSelectedAgentsValid => SelectedAgentsCountAsInt
            .Select(count => count >= 1 && count <= CaravanCapacity);

        private int CaravanCapacity => _caravanService.OutpostCaravanCapacity;

        /// <summary>
        /// Checks only the quadrant's flag, not the selected count. If the flag is false, nothing
        /// happens; otherwise the quadrant call comes first, then the caravan is created, then the
        /// sound is posted and the popup hidden.
        /// </summary>
        public void SendOutpostCaravan() {
            if (_quadrant.CanSendOutpostCaravan) {
                _quadrant.SendOutpostCaravan();
                var selectedAgents = _allAgentViewModels
                    .Where(viewModel => viewModel.Selected.Value)
                    .Select(viewModel => viewModel.Agent)
                    .ToList();
                _caravanService.CreateOutpostCaravan(
                    QuadrantId.Outpost,
                    _quadrant.Id,
                    selectedAgents,
                    _quadrant.ResourcesForOutpostCaravan
                );

                FabricEventManager.PostEvent(FabricEventName.OpenCaravan);
                _uiElementService.HideUiElement(UIElementId.SendOutpostCaravanPopup);
            }
        }

        /// <summary>
        /// An already selected card always passes. An unselected one passes only while fewer than
        /// CaravanCapacity cards are selected, so with a capacity of 3 it is refused at 3 selected
        /// and allowed at 2.
        /// </summary>
        private bool AgentCanBeSelected(AgentCardViewModel agentCardViewModel) {
            return agentCardViewModel.Selected.Value
                ? true
                : _allAgentViewModels.Count(viewModel => viewModel.Selected.Value) < CaravanCapacity;
        }
    }
}
