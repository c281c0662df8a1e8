/*
 * Lists the active agents that can be picked as explorers for a journey, each as a card whose
 * click confirms the pick through the selection sub-controller. The list is recomputed whenever
 * the active-agent count or the explorer registration changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Game.UI.Agents.Cards;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.Explorers;

public class SelectExplorerSlotsViewModel : AgentCardsViewModel
{
    private readonly IPerkService _perkService;
    private readonly IJourney _journey;

    public SelectExplorerSlotsViewModel(IAgentService agentService, IPerkService perkService, IJourney journey,
        AgentSelectionSubController explorerSelectionSubController) : base(agentService, perkService,
        explorerSelectionSubController)
    {
        _perkService = perkService;
        _journey = journey;
    }

    public override IObservable<IEnumerable<AgentCardViewModel>> AgentCardViewModels =>
        AgentService.ActiveAgents.ObserveCountChanged().Select(_ => Unit.Default)
            .Merge(_journey.Explorers.Registration.OnChangedAsObservable().Select(_ => Unit.Default))
            .Select(_ =>
                AgentService.ActiveAgents
                    .Where(agent => agent.CanBeAssignedToBuilding(_journey.Building, AgentBuildingAssignmentType.Explorer))
                    .Where(agent => !_perkService.AgentHasPerk(agent.Id, PerkType.Bookworm) &&
                                    !_perkService.AgentHasPerk(agent.Id, PerkType.Hyperactive))
                    .Where(agent => !agent.CurrentBehaviourCannotBeInterrupted)
                    .OrderBy(agent => agent.IsAssignedToABuilding)
                    .Select(agent => new AgentCardViewModel(PerkService, agent, () =>
                        {
                            AgentSelectionSubController.ConfirmSelection(agent);
                        })));
}
