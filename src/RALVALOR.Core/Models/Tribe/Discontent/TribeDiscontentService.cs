/*
 * Each tick recomputes the tribe's discontent from a snapshot of the active agents. It takes the
 * average of their discontent and, for each need type, the average value among the agents that
 * have that need enabled. A change is published only when these numbers differ from the last ones,
 * and every change of the discontent modifications is published as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Tribe.Discontent
{
    public class TribeDiscontentService : ITribeDiscontentService, ITimeDependent
    {
        private readonly IAgentService _agentService;
        private readonly TribeDiscontent _discontent;

        public TribeDiscontentService(IAgentService agentService, TribeModifiers modifiers)
        {
            _agentService = agentService;
            _discontent = new TribeDiscontent(modifiers.DiscontentModifications);
        }

        public ITribeDiscontent Discontent => _discontent;

        public void DoTick(Tick tick)
        {
            _discontent.Update(_agentService.ActiveAgentsSnapshot);
        }

        private class TribeDiscontent : ITribeDiscontent
        {
            private readonly Subject<ITribeDiscontent> _changed = new();
            private Dictionary<NeedType, float> _needs = new();
            private float _average;

            public TribeDiscontent(IModifications modifications)
            {
                Modifications = modifications;
                // Skip(1) drops the first value the modifications send, so subscribing here
                // publishes nothing at construction.
                modifications.OnChangedAsObservable().Skip(1).Subscribe(_ => _changed.OnNext(this));
            }

            /// <summary>
            /// The members' average with the modifications.
            /// </summary>
            public float Discontent => Mathf.Clamp(_average + Modifications.Sum(), 0f, 100f);

            public int EnabledNeeds => _needs.Count;

            public IModifications Modifications { get; }

            public IEnumerable<NeedType> GetEnabledNeeds() => _needs.Keys;

            public float GetNeedValue(NeedType needType)
            {
                // Gives 0 for a need type with no entry.
                return _needs.TryGetValue(needType, out float value) ? value : 0f;
            }

            public void Update(IReadOnlyList<Agent> agents)
            {
                // No active agents gives 0.
                float discontent = agents.Select(agent => agent.Discontent.Value).DefaultIfEmpty(0f).Average();
                // A type nobody has enabled gets no entry, so EnabledNeeds counts the types
                // enabled in at least one agent; e.g. values 20 and 40 give 30.
                Dictionary<NeedType, float> needs = Enums.GetValues<NeedType>()
                    .Select(type => agents.Select(agent => agent.Needs.ByType(type)).Where(need => need.Enabled).ToList())
                    .Where(needs => needs.Count > 0)
                    .ToDictionary(needs => needs[0].Type, needs => (float)needs.Average(need => need.Value));
                // Exact comparison: any difference in the average or in a need's value, or a need
                // turned on or off, publishes.
                if (discontent.Equals(_average) && needs.Count == _needs.Count &&
                    needs.All(pair => _needs.TryGetValue(pair.Key, out float value) && value.Equals(pair.Value)))
                {
                    return;
                }

                _average = discontent;
                _needs = needs;
                _changed.OnNext(this);
            }

            public IObservable<ITribeDiscontent> OnChangedAsObservable() => _changed.StartWith(this);
        }
    }
}
