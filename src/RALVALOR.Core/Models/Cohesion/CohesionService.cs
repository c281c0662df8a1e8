using System;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Fear;
using RALVALOR.Core.Time;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Cohesion
{
    /// <summary>
    /// The threshold is its base, fear and outpost components times one plus the threshold multiplier
    /// modifications, plus the threshold offset modifications; the cohesion is the threshold less the members,
    /// modified the same way by its own multiplier and offset modifications.
    /// </summary>
    public class CohesionService : ICohesionService, ITimeDependent
    {
        private readonly IAgentService _agentService;
        private readonly ITribeFearService _fearService;
        private readonly TribeBalancing _balancing;
        private readonly ReactiveProperty<float> _cohesion = new(0f);

        public CohesionService(IAgentService agentService, ITribeFearService fearService, TribeBalancing balancing,
            CohesionModifiers modifiers)
        {
            _agentService = agentService;
            _fearService = fearService;
            _balancing = balancing;
            Modifiers = modifiers;
            Update();
        }

        public float Cohesion => _cohesion.Value;

        public int AgentCount => _agentService.AliveAgents.Count;

        public float Threshold => (ThresholdBaseValue + ThresholdFearComponent + ThresholdOutpostComponent) *
                                  (1f + Modifiers.CohesionThresholdMultiplierModifications.Sum()) +
                                  Modifiers.CohesionThresholdOffsetModifications.Sum();

        public float ThresholdBaseValue => _balancing.CohesionThreshold;

        public float ThresholdFearComponent => _balancing.CohesionThresholdPerFear * _fearService.Fear.Fear;

        /// <summary>
        /// What the quadrants the active members live in beyond the first add.
        /// </summary>
        public float ThresholdOutpostComponent => _balancing.CohesionThresholdPerOutpost *
            Math.Max(0, _agentService.ActiveAgentsSnapshot.Select(agent => agent.QuadrantId).Distinct().Count() - 1);

        public CohesionModifiers Modifiers { get; }

        public void DoTick(Tick tick)
        {
            Update();
        }

        public IObservable<float> OnCohesionChangedAsObservable() => _cohesion;

        private void Update()
        {
            float cohesion = (Threshold - AgentCount) * (1f + Modifiers.CohesionMultiplierModifications.Sum()) +
                             Modifiers.CohesionOffsetModifications.Sum();
            _cohesion.Value = Mathf.Clamp(cohesion, -100f, 100f);
        }
    }
}
