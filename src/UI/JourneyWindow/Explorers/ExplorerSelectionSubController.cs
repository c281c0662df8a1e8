/*
 * Connects the shared agent-selection flow to one journey, so a confirmed pick goes to that
 * journey's AddExplorer and is reported under the ViewJourney element id.
 */
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.UI;
using RALVALOR.Game.UI.Agents.Cards;

namespace RALVALOR.Game.UI.JourneyWindow.Explorers;

public class ExplorerSelectionSubController : AgentSelectionSubController
{
    public void Initialize(IJourney journey)
    {
        Initialize(journey.AddExplorer);
    }

    public override UIElementId UIElementId => UIElementId.ViewJourney;
}
