using System;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tribe.Fear;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Cohesion
{
    public class CohesionService : ICohesionService
    {
        public const float BaseThreshold = 20f;

        /// <summary>
        /// The threshold falls by a tenth of the tribe's fear.
        /// </summary>
        public const float ThresholdPerFear = -0.1f;

        public const float ThresholdPerOutpost = 10f;

        private readonly IAgentService _agentService;
        private readonly ITribeFearService _fearService;
        private readonly ReactiveProperty<float> _cohesion = new(0f);

        public CohesionService(IAgentService agentService, ITribeFearService fearService, CohesionModifiers modifiers)
        {
            _agentService = agentService;
            _fearService = fearService;
            Modifiers = modifiers;
            Update();
        }

        public float Cohesion => _cohesion.Value;

        public int AgentCount => _agentService.AliveAgents.Count;

        public float Threshold => ThresholdBaseValue + ThresholdFearComponent + ThresholdOutpostComponent;

        public float ThresholdBaseValue => BaseThreshold;

        public float ThresholdFearComponent => ThresholdPerFear * _fearService.Fear.Fear;

        /// <summary>
        /// What the quadrants the active members live in beyond the first add.
        /// </summary>
        public float ThresholdOutpostComponent =>
            ThresholdPerOutpost * Math.Max(0, _agentService.ActiveAgents.Select(agent => agent.QuadrantId).Distinct().Count() - 1);

        public CohesionModifiers Modifiers { get; }

        public void DoTick()
        {
            Update();
        }

        public IObservable<float> OnCohesionChangedAsObservable() => _cohesion;

        private void Update()
        {
            _cohesion.Value = Mathf.Clamp(Threshold - AgentCount, -100f, 100f);
        }
    }
}
