/*
 * Keeps the tribe's tolerance as a -3 to 3 scale value, and only the steps the player took are
 * saved. Each tick only refreshes whether a step up or down is affordable, and that raises Changed
 * when the answer flips. The nested class is built like stability's, except that it gets a fresh,
 * empty BoolModifications for the member-loss switch. As a result, no entry in TribeModifiers can
 * make tolerance steps cost members.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Tolerance
{
    public class ToleranceService : IToleranceService, ITimeDependent, IPersistentService
    {
        private readonly TribeTolerance _tolerance;

        public ToleranceService(IAgentService agentService, IResourceAccountService resourceAccountService,
            TribeBalancing balancing, TribeModifiers modifiers)
        {
            _tolerance = new TribeTolerance(agentService, resourceAccountService, balancing, modifiers);
        }

        public ITolerance Tolerance => _tolerance;

        public void DoTick(Tick tick)
        {
            _tolerance.Refresh();
        }

        public void WriteTo(GameData gameData)
        {
            // Saves BaseValue, not Value, so the value modifications are not stored and apply
            // afresh after loading.
            gameData.tribe.tolerance = _tolerance.BaseValue;
        }

        public void ReadFrom(GameData gameData)
        {
            _tolerance.BaseValue = gameData.tribe.tolerance;
        }

        private class TribeTolerance : TribeScaleValue, ITolerance
        {
            private static readonly LocaKey[] Effects = EffectLocaKeys("tolerance");

            public TribeTolerance(IAgentService agentService, IResourceAccountService resourceAccountService,
                TribeBalancing balancing, TribeModifiers modifiers)
                : base(agentService, resourceAccountService, balancing, Effects, modifiers.ToleranceValueModifications,
                    modifiers.ToleranceCannotBecomeNegativeModifications, modifiers.ToleranceChangeCostsModifications,
                    new BoolModifications())
            {
            }

            public IObservable<ITolerance> OnChangedAsObservable() =>
                Changed.Select(_ => (ITolerance)this).StartWith(this);
        }
    }
}
