using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Riot
{
    public class TribeRiotService : ITribeRiotService
    {
        private readonly TribeRiot _riot;

        public TribeRiotService(IAgentService agentService, IStabilityService stabilityService,
            ITribeDiscontentService discontentService, TribeModifiers modifiers)
        {
            _riot = new TribeRiot(agentService, stabilityService, discontentService, modifiers);
        }

        public ITribeRiot Riot => _riot;

        public void DoTick()
        {
            _riot.DoTick();
        }

        private class TribeRiot : TribeUnrest, ITribeRiot
        {
            private readonly ITribeDiscontentService _discontentService;

            public TribeRiot(IAgentService agentService, IStabilityService stabilityService,
                ITribeDiscontentService discontentService, TribeModifiers modifiers)
                : base(agentService, stabilityService, BehaviourType.Rioting)
            {
                _discontentService = discontentService;
                ThresholdModifications = modifiers.RiotThresholdModifications;
                PositiveChangeModifications = modifiers.RiotPositiveChangeModifications;
                NegativeChangeModifications = modifiers.RiotNegativeChangeModifications;
            }

            public IModifications ThresholdModifications { get; }

            public IModifications PositiveChangeModifications { get; }

            public IModifications NegativeChangeModifications { get; }

            protected override float Cause => _discontentService.Discontent.Discontent;

            public IObservable<ITribeRiot> OnChangedAsObservable() =>
                Changed.Select(_ => (ITribeRiot)this).StartWith(this);
        }
    }
}
