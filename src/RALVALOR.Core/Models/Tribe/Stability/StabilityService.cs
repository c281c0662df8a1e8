/*
 * Keeps the tribe's stability as a -3 to 3 scale value, whose effective value the unrest
 * thresholds read. Each tick only refreshes whether a step up or down is affordable, and that
 * raises Changed when the answer flips. The value itself moves only through Increment and
 * Decrement. The nested class wires the stability modifications from TribeModifiers into the scale
 * value, including the switch that makes steps cost members instead of influence.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Stability
{
    public class StabilityService : IStabilityService, ITimeDependent, IPersistentService
    {
        private readonly TribeStability _stability;

        public StabilityService(IAgentService agentService, IResourceAccountService resourceAccountService,
            TribeBalancing balancing, TribeModifiers modifiers)
        {
            _stability = new TribeStability(agentService, resourceAccountService, balancing, modifiers);
        }

        public IStability Stability => _stability;

        public void DoTick(Tick tick)
        {
            _stability.Refresh();
        }

        public void WriteTo(GameData gameData)
        {
            // Saves BaseValue, not Value, so modifications are not baked into the save and are
            // added afresh after loading.
            gameData.tribe.stability = _stability.BaseValue;
        }

        public void ReadFrom(GameData gameData)
        {
            _stability.BaseValue = gameData.tribe.stability;
        }

        private class TribeStability : TribeScaleValue, IStability
        {
            private static readonly LocaKey[] Effects = EffectLocaKeys("stability");

            public TribeStability(IAgentService agentService, IResourceAccountService resourceAccountService,
                TribeBalancing balancing, TribeModifiers modifiers)
                : base(agentService, resourceAccountService, balancing, Effects, modifiers.StabilityValueModifications,
                    modifiers.StabilityCannotBecomeNegativeModifications, modifiers.StabilityChangeCostsModifications,
                    modifiers.StabilityChangeCostsAgentLossModifications)
            {
            }

            public IObservable<IStability> OnChangedAsObservable() =>
                Changed.Select(_ => (IStability)this).StartWith(this);
        }
    }
}
