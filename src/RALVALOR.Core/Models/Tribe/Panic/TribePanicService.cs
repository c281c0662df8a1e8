using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tribe.Fear;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Panic
{
    public class TribePanicService : ITribePanicService
    {
        private readonly TribePanic _panic;

        public TribePanicService(IAgentService agentService, IStabilityService stabilityService,
            ITribeFearService fearService, TribeModifiers modifiers)
        {
            _panic = new TribePanic(agentService, stabilityService, fearService, modifiers);
        }

        public ITribePanic Panic => _panic;

        public void DoTick()
        {
            _panic.DoTick();
        }

        private class TribePanic : TribeUnrest, ITribePanic
        {
            private readonly ITribeFearService _fearService;

            public TribePanic(IAgentService agentService, IStabilityService stabilityService,
                ITribeFearService fearService, TribeModifiers modifiers)
                : base(agentService, stabilityService, BehaviourType.Panicking)
            {
                _fearService = fearService;
                ThresholdModifications = modifiers.PanicThresholdModifications;
            }

            public IModifications ThresholdModifications { get; }

            protected override float Cause => _fearService.Fear.Fear;

            public IObservable<ITribePanic> OnChangedAsObservable() =>
                Changed.Select(_ => (ITribePanic)this).StartWith(this);
        }
    }
}
