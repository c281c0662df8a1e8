/*
 * Turns tribe growth updates into the texts for the tribe population widget. These are the agent
 * count, the capacity, and a tooltip with the population description, the global unemployed count
 * and the tribe's capacity modifications.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Growth;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public class TribePopulationViewModel
    {
        private readonly ITribeGrowth _tribeGrowth;
        private readonly IAgentStatsService _agentStatsService;

        public TribePopulationViewModel(ITribeGrowth tribeGrowth, IAgentStatsService agentStatsService)
        {
            _tribeGrowth = tribeGrowth;
            _agentStatsService = agentStatsService;
        }

        /// <summary>
        /// An emission from either the growth stream or the employment stream rebuilds the tooltip.
        /// The values are ignored because the text function reads the current counts and
        /// modifications when it runs.
        /// </summary>
        public IObservable<System.Func<string>> Description =>
            _tribeGrowth.OnChangedAObservable()
                .CombineLatest(_agentStatsService.OnEmploymentCountChangedAsObservable(),
                    (_, _) => Unit.Default)
                .Localize(_ =>
                    () => TribeAttributeType.TribePopulation.ToNameLocaKey().Localize().ToWhite() + "\n" +
                    TribeAttributeType.TribePopulation.ToDescriptionLocaKey().Localize() + "\n\n" +
                    UnemployedAgentsInTribeLocaKey.Localize() + ": " + _agentStatsService.GlobalUnemployedAgentsCount.ColorizeUnemploymentNumber() + "\n\n" +
                    _tribeGrowth.UnlimitedCapacityModifications.Localize());

        public IObservable<string> AgentCount => _tribeGrowth
            .OnChangedAObservable()
            .Select(growth => $"{growth.AgentCount}");

        public IObservable<string> AgentCapacity => _tribeGrowth
            .OnChangedAObservable()
            .Select(growth => growth.AgentCapacity)
            .Select(agentCapacity => agentCapacity == int.MaxValue ? "-" : $"{agentCapacity}");

        private static LocaKey UnemployedAgentsInTribeLocaKey { get; } = new(TableReferenceId.Description, "tribePopulation.unemployedAgents");
    }
}
