/*
 * Each tick sets the tribe's fear base to the average fear of the active agents, or 0 when there
 * are none. It publishes when that base moves or when the fear modifications change. Fear adds the
 * modifications to the base and clamps the result between 0 and AgentFear.MaxValue.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Time;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Tribe.Fear
{
    public class TribeFearService : ITribeFearService, ITimeDependent
    {
        private readonly IAgentService _agentService;
        private readonly TribeFear _fear;

        public TribeFearService(IAgentService agentService, TribeModifiers modifiers)
        {
            _agentService = agentService;
            _fear = new TribeFear(modifiers.FearModifications);
        }

        public ITribeFear Fear => _fear;

        public void DoTick(Tick tick)
        {
            _fear.Set(_agentService.ActiveAgentsSnapshot.Select(agent => agent.Fear.Value).DefaultIfEmpty(0f).Average());
        }

        private class TribeFear : ITribeFear
        {
            private readonly Subject<ITribeFear> _changed = new();

            public TribeFear(IModifications modifications)
            {
                Modifications = modifications;
                // Skip(1) drops the first value the modifications send, so construction publishes
                // nothing.
                modifications.OnChangedAsObservable().Skip(1).Subscribe(_ => _changed.OnNext(this));
            }

            /// <summary>
            /// The fear base with its modifications.
            /// </summary>
            public float Fear => Mathf.Clamp(FearBase + Modifications.Sum(), 0f, AgentFear.MaxValue);

            public float FearBase { get; private set; }

            public IModifications Modifications { get; }

            public void Set(float fearBase)
            {
                // Tiny float differences are ignored, so a steady tribe does not publish on each
                // tick.
                if (!Mathf.Approximately(FearBase, fearBase))
                {
                    FearBase = fearBase;
                    _changed.OnNext(this);
                }
            }

            public IObservable<ITribeFear> OnChangedAsObservable() => _changed.StartWith(this);
        }
    }
}
