/*
 * Keeps counts of the active members by condition, and of the unemployed ones, in reactive
 * properties. It recounts all of them whenever the number of active members changes and again on
 * every tick. Readers get these cached counts through the properties and observables. The
 * unemployment count for a quadrant is taken live from the agent service on each call.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Agents
{
    public class AgentStatsService : IAgentStatsService, ITimeDependent
    {
        private readonly IAgentService _agentService;
        /// <summary>
        /// Each property notifies only when a recount gives a different number, and a new
        /// subscriber gets the current count first.
        /// </summary>
        private readonly ReactiveProperty<int> _inDanger = new(0);
        private readonly ReactiveProperty<int> _inShock = new(0);
        private readonly ReactiveProperty<int> _inWater = new(0);
        private readonly ReactiveProperty<int> _sick = new(0);
        private readonly ReactiveProperty<int> _insane = new(0);
        private readonly ReactiveProperty<int> _unemployed = new(0);

        public AgentStatsService(IAgentService agentService)
        {
            _agentService = agentService;
            // This catches members joining or leaving between ticks; the agent service sends the
            // current count on subscribing, so the counts are filled from the start.
            agentService.OnAgentCountChangedAsObservable().Subscribe(_ => Update());
        }

        public int InsaneAgentsCount => _insane.Value;

        public int GlobalUnemployedAgentsCount => _unemployed.Value;

        /// <summary>
        /// Counted on each call rather than cached, so it never lags behind the agents.
        /// </summary>
        public int GetUnemployedAgentsInQuadrantCount(QuadrantId quadrantId)
        {
            return _agentService.ActiveAgents.Count(agent =>
                agent.QuadrantId == quadrantId && agent.EmploymentType == AgentEmploymentType.Unemployed);
        }

        /// <summary>
        /// Counts the members again (their conditions and employment change as they live).
        /// </summary>
        public void DoTick(Tick tick)
        {
            Update();
        }

        public IObservable<int> AgentsInDangerChangedAsObservable() => _inDanger;

        public IObservable<int> AgentsInShockChangedAsObservable() => _inShock;

        public IObservable<int> AgentsInWaterChangedAsObservable() => _inWater;

        public IObservable<int> AgentsBeingSickChangedAsObservable() => _sick;

        public IObservable<int> OnInsaneAgentsCountChangedAsObservable() => _insane;

        public IObservable<int> OnEmploymentCountChangedAsObservable() => _unemployed;

        private void Update()
        {
            // A member with several conditions counts in each of them, so a sick member in danger
            // raises both counts.
            _inDanger.Value = Count(AgentCondition.InDanger);
            _inShock.Value = Count(AgentCondition.InShock);
            _inWater.Value = Count(AgentCondition.InWater);
            _sick.Value = Count(AgentCondition.Sick);
            _insane.Value = Count(AgentCondition.Insane);
            _unemployed.Value =
                _agentService.ActiveAgents.Count(agent => agent.EmploymentType == AgentEmploymentType.Unemployed);
        }

        private int Count(AgentCondition condition)
        {
            return _agentService.ActiveAgents.Count(agent => agent.HasCondition(condition));
        }
    }
}
