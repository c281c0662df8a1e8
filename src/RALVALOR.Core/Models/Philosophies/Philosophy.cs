/*
 * The sentiment of a philosophy in one quadrant drifts over time with its faction's mood. DoTick
 * counts down the definition's interval; when the count runs out, it restarts the count, moves the
 * sentiment by SentimentChange within 0 to MaxSentiment, and publishes the change. The effect
 * texts use one prebuilt localization key per type, filled with the current or maximum sentiment,
 * a tolerance read on each call, and a quadrant's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents.Opinions;
using RALVALOR.Core.Models.Factions.Philosophical;
using RALVALOR.Core.Models.Philosophies.Definitions;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Philosophies
{
    /// <summary>
    /// Every interval the sentiment moves by the sentiment change, between 0 and the maximum; the change follows
    /// the faction's average opinion in the quadrant (-2 when opposed to +2 when devoted).
    /// </summary>
    public class Philosophy : IPhilosophy
    {
        /// <summary>
        /// Made up front, so that the string checks know them.
        /// </summary>
        private static readonly Dictionary<PhilosophyType, LocaKey> EffectLocaKeys = Enums.GetValues<PhilosophyType>()
            .ToDictionary(type => type, type => new LocaKey(TableReferenceId.Factions, $"philosophy.{type}.effect"));

        private readonly IPhilosophyDefinition _definition;
        private readonly Subject<IPhilosophy> _changed = new();
        /// <summary>
        /// Ticks left before the next sentiment step. It starts at the full interval, so the first
        /// step comes one interval after creation.
        /// </summary>
        private int _ticksUntilChange;

        public Philosophy(IPhilosophyDefinition definition, QuadrantId quadrantId, IPhilosophyFaction faction)
        {
            _definition = definition;
            QuadrantId = quadrantId;
            Faction = faction;
            _ticksUntilChange = definition.SentimentChangeIntervalInTicks;
        }

        public PhilosophyType Type => _definition.Type;

        public QuadrantId QuadrantId { get; }

        /// <summary>
        /// Starts at 0 and otherwise changes only through DoTick or internal code in this assembly.
        /// </summary>
        public int Sentiment { get; internal set; }

        public int MaxSentiment => _definition.MaxSentiment;

        /// <summary>
        /// Rounds the average opinion, maps it to a category and subtracts Neutral, so a neutral
        /// faction gives 0. It is read fresh at each step, so a change of opinion counts from the
        /// next step on.
        /// </summary>
        public int SentimentChange =>
            Mathf.RoundToInt(Faction.AverageOpinion).ToFactionOpinionCategory() - FactionOpinionCategory.Neutral;

        public int SentimentChangeIntervalInTicks => _definition.SentimentChangeIntervalInTicks;

        public IPhilosophyFaction Faction { get; }

        public IModifications EffectStrengthModifications { get; } = new ModificationCollection();

        public IModifications NegativeToleranceEffectStrengthModifications { get; } = new ModificationCollection();

        public string LocalizedEffect(Func<int> tolerance)
        {
            // The tolerance delegate is invoked at each call, so the text shows its value at that
            // moment.
            return EffectLocaKey.Format(new { sentiment = Sentiment, tolerance = tolerance(), quadrant = QuadrantId.ToNameLocaKey().Localize() });
        }

        public string LocalizedMaxEffect(QuadrantId quadrantId, Func<int> tolerance)
        {
            // Fills the same text with MaxSentiment and the quadrant passed in, instead of this
            // philosophy's own sentiment and quadrant.
            return EffectLocaKey.Format(new { sentiment = MaxSentiment, tolerance = tolerance(), quadrant = quadrantId.ToNameLocaKey().Localize() });
        }

        public void DoTick()
        {
            // The counter is decremented before the test. With an interval of 480, calls 1 to 479
            // return early and call 480 applies the step. An interval of 0 or less steps on every
            // call.
            if (--_ticksUntilChange > 0)
            {
                return;
            }

            _ticksUntilChange = SentimentChangeIntervalInTicks;
            // Example: sentiment 9, maximum 10 and change +2 give 10; sentiment 1 and change -2
            // give 0.
            Sentiment = Mathf.Clamp(Sentiment + SentimentChange, 0, MaxSentiment);
            // Published on every step, even when the clamp leaves the sentiment unchanged.
            _changed.OnNext(this);
        }

        public IObservable<IPhilosophy> OnChangedAsObservable()
        {
            // Each new subscriber gets the current state first.
            return _changed.StartWith(this);
        }

        private LocaKey EffectLocaKey => EffectLocaKeys[Type];
    }
}
