/*
 * Supplies the agents window with a localized, all-caps title and a collection of extended agent
 * card view models, one per alive agent. The cards are projected with ReactiveSelect, so they
 * follow changes to the agent service's alive-agents collection.
 */
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Agents.Cards;

namespace RALVALOR.Game.UI.AgentsWindow
{
    public class AgentsWindowViewModel
    {
        private readonly IAgentService _agentService;
        private readonly IPerkService _perkService;

        public AgentsWindowViewModel(IAgentService agentService, IPerkService perkService)
        {
            _agentService = agentService;
            _perkService = perkService;
        }

        public string Title => UIElementId.Agents.ToNameLocaKey().Localize().ToAllcaps();

        /// <summary>
        /// Every read of this property builds a new projected collection. Each card receives the
        /// perk service, its agent and the Extended card type.
        /// </summary>
        public IReactiveCollectionView<AgentCardViewModel> AgentViewModels => _agentService.AliveAgents.ReactiveSelect(agent => new AgentCardViewModel(_perkService, agent, () => agent.Tags.Add(Tag.Brute), null, AgentCardType.Extended));
    }
}
