using System;
using RALVALOR.Core.Models.Agents;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Tolerance
{
    public class ToleranceService : IToleranceService
    {
        private readonly TribeTolerance _tolerance;

        public ToleranceService(IAgentService agentService, TribeModifiers modifiers)
        {
            _tolerance = new TribeTolerance(agentService, modifiers);
        }

        public ITolerance Tolerance => _tolerance;

        public void DoTick()
        {
            _tolerance.Refresh();
        }

        private class TribeTolerance : TribeScaleValue, ITolerance
        {
            public TribeTolerance(IAgentService agentService, TribeModifiers modifiers)
                : base(agentService, "tolerance", modifiers.ToleranceValueModifications,
                    modifiers.ToleranceCannotBecomeNegativeModifications, modifiers.ToleranceChangeCostsModifications)
            {
            }

            public IObservable<ITolerance> OnChangedAsObservable() =>
                Changed.Select(_ => (ITolerance)this).StartWith(this);
        }
    }
}
