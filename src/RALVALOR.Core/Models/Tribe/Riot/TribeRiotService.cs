/*
 * Runs the tribe's riot each tick and carries its charge through save games. The service builds
 * one nested riot on construction, advances it on every DoTick and copies its charged value into
 * and out of the tribe section of GameData. The nested class uses the tribe's discontent as its
 * cause. Unlike the panic, it scales each tick's change by separate modifications for charging up
 * and calming down.
 */
using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Riot
{
    public class TribeRiotService : ITribeRiotService, ITimeDependent, IPersistentService
    {
        private readonly TribeRiot _riot;

        public TribeRiotService(IAgentService agentService, IStabilityService stabilityService,
            ITribeDiscontentService discontentService, TribeBalancing balancing, TribeModifiers modifiers)
        {
            _riot = new TribeRiot(agentService, stabilityService, discontentService, balancing, modifiers);
        }

        public ITribeRiot Riot => _riot;

        public void DoTick(Tick tick)
        {
            _riot.DoTick();
        }

        public void WriteTo(GameData gameData)
        {
            gameData.tribe.riot = _riot.Value.Value;
        }

        public void ReadFrom(GameData gameData)
        {
            _riot.ChargingValue.Restore(gameData.tribe.riot);
        }

        /// <summary>
        /// A riot whose charging up and calming down are faster or slower by their modifications (fractions).
        /// </summary>
        private class TribeRiot : TribeUnrest, ITribeRiot
        {
            private readonly ITribeDiscontentService _discontentService;

            public TribeRiot(IAgentService agentService, IStabilityService stabilityService,
                ITribeDiscontentService discontentService, TribeBalancing balancing, TribeModifiers modifiers)
                : base(agentService, stabilityService, balancing, BehaviourType.Rioting,
                    modifiers.RiotThresholdModifications)
            {
                _discontentService = discontentService;
                PositiveChangeModifications = modifiers.RiotPositiveChangeModifications;
                NegativeChangeModifications = modifiers.RiotNegativeChangeModifications;
            }

            public IModifications PositiveChangeModifications { get; }

            public IModifications NegativeChangeModifications { get; }

            /// <summary>
            /// Discontent is compared against the threshold that the unrest base builds from
            /// balancing, stability and threshold modifications.
            /// </summary>
            protected override float Cause => _discontentService.Discontent.Discontent;

            /// <summary>
            /// Positive changes use the positive modifications, and zero or negative ones use the
            /// negative modifications. Example: discontent 80 against a threshold of 50 gives a
            /// change of (80 - 50) / 10 = 3. With positive modifications summing to 0.5, that
            /// becomes 3 × 1.5 = 4.5. With a sum of -1, the factor is 0 and the riot stops
            /// charging.
            /// </summary>
            protected override float Scale(float change) =>
                change * (1f + (change > 0f ? PositiveChangeModifications : NegativeChangeModifications).Sum());

            public IObservable<ITribeRiot> OnChangedAsObservable() =>
                Changed.Select(_ => (ITribeRiot)this).StartWith(this);
        }
    }
}
