using System;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// Counts of the active members by their conditions and employment; each observable gives the count now, then
    /// each new one.
    /// </summary>
    public interface IAgentStatsService
    {
        int InsaneAgentsCount { get; }

        int GlobalUnemployedAgentsCount { get; }

        int GetUnemployedAgentsInQuadrantCount(QuadrantId quadrantId);

        IObservable<int> AgentsInDangerChangedAsObservable();

        IObservable<int> AgentsInShockChangedAsObservable();

        IObservable<int> AgentsInWaterChangedAsObservable();

        IObservable<int> AgentsBeingSickChangedAsObservable();

        IObservable<int> OnInsaneAgentsCountChangedAsObservable();

        /// <summary>
        /// The number of unemployed members now, then each new one.
        /// </summary>
        IObservable<int> OnEmploymentCountChangedAsObservable();
    }
}
