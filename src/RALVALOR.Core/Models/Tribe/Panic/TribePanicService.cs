/*
 * Runs the tribe's panic each tick and carries its charge through save games. The service builds
 * one nested panic on construction, advances it on every DoTick and copies its charged value into
 * and out of the tribe section of GameData. The nested class supplies the tribe's current fear as
 * the cause that the unrest base compares against its threshold, and turns the base's change
 * notifications into a stream of itself.
 */
using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tribe.Fear;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Panic
{
    public class TribePanicService : ITribePanicService, ITimeDependent, IPersistentService
    {
        private readonly TribePanic _panic;

        public TribePanicService(IAgentService agentService, IStabilityService stabilityService,
            ITribeFearService fearService, TribeBalancing balancing, TribeModifiers modifiers)
        {
            _panic = new TribePanic(agentService, stabilityService, fearService, balancing, modifiers);
        }

        public ITribePanic Panic => _panic;

        public void DoTick(Tick tick)
        {
            _panic.DoTick();
        }

        public void WriteTo(GameData gameData)
        {
            gameData.tribe.panic = _panic.Value.Value;
        }

        public void ReadFrom(GameData gameData)
        {
            _panic.ChargingValue.Restore(gameData.tribe.panic);
        }

        private class TribePanic : TribeUnrest, ITribePanic
        {
            private readonly ITribeFearService _fearService;

            public TribePanic(IAgentService agentService, IStabilityService stabilityService,
                ITribeFearService fearService, TribeBalancing balancing, TribeModifiers modifiers)
                : base(agentService, stabilityService, balancing, BehaviourType.Panicking,
                    modifiers.PanicThresholdModifications)
            {
                _fearService = fearService;
            }

            /// <summary>
            /// Fear drives the panic: while it lies above the threshold the panic charges, and
            /// below it the panic calms down.
            /// </summary>
            protected override float Cause => _fearService.Fear.Fear;

            /// <summary>
            /// StartWith hands each new subscriber the panic at once, before any Changed
            /// notification.
            /// </summary>
            public IObservable<ITribePanic> OnChangedAsObservable() =>
                Changed.Select(_ => (ITribePanic)this).StartWith(this);
        }
    }
}
