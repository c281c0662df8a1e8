/*
 * Feeds the quadrant population widget with the agent count of the selected quadrant, a tooltip
 * with that quadrant's unemployed count, and a signal when the selection switches. All three are
 * derived from the current-quadrant stream, and each property read builds a new observable.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public class QuadrantPopulationViewModel
    {
        private readonly ICurrentQuadrantService _currentQuadrantService;
        private readonly IAgentService _agentService;
        private readonly IAgentStatsService _agentStatsService;

        public QuadrantPopulationViewModel(ICurrentQuadrantService currentQuadrantService, IAgentService agentService, IAgentStatsService agentStatsService)
        {
            _currentQuadrantService = currentQuadrantService;
            _agentService = agentService;
            _agentStatsService = agentStatsService;
        }

        /// <summary>
        /// Combining the quadrant stream with the employment-count stream rebuilds the tooltip when
        /// either emits. The emitted values are discarded because the text function reads the
        /// current quadrant and unemployed count from the services at the moment it is called.
        /// </summary>
        public IObservable<System.Func<string>> Description =>
            QuadrantId.CombineLatest(_agentStatsService.OnEmploymentCountChangedAsObservable(),
                    (_, _) => Unit.Default)
                .Localize(_ =>
                    () => TribeAttributeType.QuadrantPopulation.ToNameLocaKey().Localize().ToWhite() + "\n" + $"{UnemployedAgentsLocaKey.Localize()}: {_agentStatsService.GetUnemployedAgentsInQuadrantCount(_currentQuadrantService.CurrentQuadrantId).ColorizeUnemploymentNumber()}" + "\n");

        /// <summary>
        /// Switch drops the previous quadrant's agent-count stream when the quadrant changes, so
        /// only the newest quadrant's count reaches the label.
        /// </summary>
        public IObservable<string> Value => QuadrantId
            .Select(quadrantId => _agentService.OnAgentCountChangedAsObservable(quadrantId))
            .Switch()
            .Select(count => $"{count}");

        /// <summary>
        /// Skip(1) drops the first emitted id and DistinctUntilChanged drops repeats. As a result,
        /// only a switch to a different quadrant produces a signal.
        /// </summary>
        public IObservable<Unit> QuadrantIdChanged => QuadrantId.Skip(1).DistinctUntilChanged().Select(_ => Unit.Default);

        private static readonly LocaKey UnemployedAgentsLocaKey = new LocaKey(TableReferenceId.Description, "quadrantPopulation.unemployedAgents");

        private IObservable<QuadrantId> QuadrantId => _currentQuadrantService.OnCurrentQuadrantIdChangedAsObservable();
    }
}
