using System;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Stability
{
    public class StabilityService : IStabilityService
    {
        private readonly TribeStability _stability;

        public StabilityService(IAgentService agentService, TribeModifiers modifiers)
        {
            _stability = new TribeStability(agentService, modifiers);
        }

        public IStability Stability => _stability;

        public void DoTick()
        {
            _stability.Refresh();
        }

        private class TribeStability : TribeScaleValue, IStability
        {
            public TribeStability(IAgentService agentService, TribeModifiers modifiers)
                : base(agentService, "stability", modifiers.StabilityValueModifications,
                    modifiers.StabilityCannotBecomeNegativeModifications, modifiers.StabilityChangeCostsModifications)
            {
                ChangeCostsAgentLossModifications = modifiers.StabilityChangeCostsAgentLossModifications;
            }

            public IModifications ChangeCostsAgentLossModifications { get; }

            public IObservable<IStability> OnChangedAsObservable() =>
                Changed.Select(_ => (IStability)this).StartWith(this);
        }
    }
}
