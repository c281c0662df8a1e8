/*
 * Presents one agent and that agent's opinion score for a selection list: name, portrait and perk
 * icons come from the agent, the opinion text from the score's category. Select plays a sound and
 * tags the agent as recruited.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Agents.Opinions;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Game.UI.Icons.Perks;

namespace RALVALOR.Game.UI.Agents.AgentOpinions
{
    public class AgentOpinionViewModel
    {
        private readonly IPerkService _perkService;

        private readonly Agent _agent;
        private readonly int _opinion;

        public AgentOpinionViewModel(IPerkService perkService, Agent agent, int opinion)
        {
            _perkService = perkService;
            _agent = agent;
            _opinion = opinion;
        }

        public string Name => _agent.Name;

        /// <summary>
        /// The category is derived twice, once to colour the text and once for its localized name;
        /// a score of 5 gives that category's name followed by "(5)", in the category's colour.
        /// </summary>
        public string Opinion => _opinion.ToAgentOpinionCategory().Colorize($"{_opinion.ToAgentOpinionCategory().ToNameLocaKey().Localize()} ({_opinion})");

        /// <summary>
        /// Creates a new portrait view model on every read.
        /// </summary>
        public AgentPortraitViewModel PortraitViewModel => new(_agent);

        public IObservable<IEnumerable<PerkIconViewModel>> PerkViewModels => _agent.GetPerkViewModels(_perkService);

        public void Select()
        {
            // The sound is posted before the tag is added.
            FabricEventManager.PostEvent(FabricEventName.Review_ClaimAgent);
            _agent.Tags.Add(Tag.Recruited);
        }
    }
}
