/*
 * Supplies the journey window's explorer slots: one filled slot for each explorer registered on
 * the journey, and one empty slot for each free place left. Both lists are rebuilt as new view
 * models each time the registration changes. The empty list is also rebuilt each time the journey
 * itself changes. Clicks act only while the journey is in progress, and they go through the shared
 * selection sub-controller to start a replacement, to unassign an explorer or to open selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Game.UI.Agents.Cards;
using RALVALOR.Game.UI.Agents.Slots;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.Explorers;

public class ExplorerSlotsViewModel : AgentSlotsViewModel
{
    private readonly IAgentService _agentService;
    private readonly IPerkService _perkService;
    private readonly IJourney _journey;
    private readonly ExplorerSelectionSubController _explorerSelectionSubController;

    private IRegistration<Agent> Registration => _journey.Explorers.Registration;

    public ExplorerSlotsViewModel(IAgentService agentService, IPerkService perkService, IJourney journey, ExplorerSelectionSubController explorerSelectionSubController)
    {
        _agentService = agentService;
        _perkService = perkService;
        _journey = journey;
        _explorerSelectionSubController = explorerSelectionSubController;
    }

    public override IObservable<IEnumerable<AgentSlotViewModel>> AgentSlotsViewModels =>
        Registration.OnChangedAsObservable()
            .Select(registration => registration.Registrants.Select(agent => new AgentSlotViewModel(agent, _perkService, () =>
            {
                // Filled slots are rebuilt only on registration changes, so they stay on screen
                // after the status leaves InProgress. The status is checked again at click time,
                // which makes their callbacks do nothing then.
                if (_journey.Status == JourneyStatus.InProgress)
                {
                    FabricEventManager.PostEvent(FabricEventName.ConfirmClick);
                    _explorerSelectionSubController.StartReplacement(agent);
                }
            }, () =>
            {
                if (_journey.Status == JourneyStatus.InProgress)
                {
                    FabricEventManager.PostEvent(FabricEventName.UiClick);
                    // Unassigning does not touch the list directly; the slots refresh only when
                    // the registration reports the change.
                    agent.UnassignFromBuilding();
                }
            })));

    public override IObservable<IEnumerable<AgentSlotEmptyViewModel>> AgentSlotsEmptyViewModels =>
        Registration.OnChangedAsObservable().Merge(_journey.OnChangedAsObservable().Select(_ => Registration))
            .Select(registration => _journey.Status == JourneyStatus.InProgress ? Enumerable.Range(0, registration.CapacityLeft)
                .Select(_ => new AgentSlotEmptyViewModel(_explorerSelectionSubController.StartSelection)) : Enumerable.Empty<AgentSlotEmptyViewModel>());

    /// <summary>
    /// A new selection view model is built on each read, and it shares this sub-controller.
    /// </summary>
    public override AgentCardsViewModel SelectAgentSlotsViewModel => new SelectExplorerSlotsViewModel(_agentService, _perkService, _journey, _explorerSelectionSubController);
}
