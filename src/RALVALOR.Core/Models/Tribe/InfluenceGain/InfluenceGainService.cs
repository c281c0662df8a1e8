using System;
using RALVALOR.Core.Models.Tribe.Riot;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.InfluenceGain
{
    public class InfluenceGainService : IInfluenceGainService
    {
        public const float BaseIncrease = 1f;

        public const float IncreasePerDaySinceLastRiot = 0.1f;

        public const int TicksPerDay = 480;

        private readonly Gain _gain;
        private int _ticksSinceLastRiot;

        public InfluenceGainService(ITribeRiotService riotService, TribeModifiers modifiers)
        {
            _gain = new Gain(modifiers.InfluenceGainModifications);
            riotService.Riot.OnOutbreakAsObservable().Subscribe(_ =>
            {
                _ticksSinceLastRiot = 0;
                _gain.SetOffset(0f);
            });
        }

        public IInfluenceGain InfluenceGain => _gain;

        public void DoTick()
        {
            if (++_ticksSinceLastRiot % TicksPerDay == 0)
            {
                _gain.SetOffset(IncreasePerDaySinceLastRiot * (_ticksSinceLastRiot / TicksPerDay));
            }
        }

        private class Gain : IInfluenceGain
        {
            private readonly Subject<IInfluenceGain> _changed = new();

            public Gain(IModifications modifications)
            {
                Modifications = modifications;
            }

            public float Increase => BaseIncrease + TimeSinceLastRiotIncreaseOffset;

            public float BaseIncrease => InfluenceGainService.BaseIncrease;

            public float TimeSinceLastRiotIncreaseOffset { get; private set; }

            public IModifications Modifications { get; }

            public void SetOffset(float offset)
            {
                TimeSinceLastRiotIncreaseOffset = offset;
                _changed.OnNext(this);
            }

            public IObservable<IInfluenceGain> OnChangedAsObservable() => _changed.StartWith(this);
        }
    }
}
