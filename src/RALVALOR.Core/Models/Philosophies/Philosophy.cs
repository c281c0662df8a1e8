using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Factions.Philosophical;
using RALVALOR.Core.Models.Philosophies.Definitions;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Modifications;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Philosophies
{
    /// <summary>
    /// Every interval the sentiment moves by the sentiment change, between 0 and the maximum.
    /// </summary>
    public class Philosophy : IPhilosophy
    {
        private const string WaitsForFactions = "waits for: the philosophical factions and their members' opinions (issue 11)";

        private readonly IPhilosophyDefinition _definition;
        private readonly Subject<IPhilosophy> _changed = new();
        private int _ticksUntilChange;

        public Philosophy(IPhilosophyDefinition definition, QuadrantId quadrantId)
        {
            _definition = definition;
            QuadrantId = quadrantId;
            _ticksUntilChange = definition.SentimentChangeIntervalInTicks;
        }

        public PhilosophyType Type => _definition.Type;

        public QuadrantId QuadrantId { get; }

        public int Sentiment { get; private set; }

        public int MaxSentiment => _definition.MaxSentiment;

        public int SentimentChange => throw new NotImplementedException(WaitsForFactions);

        public int SentimentChangeIntervalInTicks => _definition.SentimentChangeIntervalInTicks;

        public IPhilosophyFaction Faction => throw new NotImplementedException(WaitsForFactions);

        public IModifications EffectStrengthModifications => throw new NotImplementedException("waits for: IModifications (issue 12)");

        public IModifications NegativeToleranceEffectStrengthModifications => throw new NotImplementedException("waits for: IModifications (issue 12)");

        public string LocalizedEffect(Func<int> tolerance)
        {
            return EffectLocaKey.Format(new { sentiment = Sentiment, tolerance = tolerance() });
        }

        public string LocalizedMaxEffect(QuadrantId quadrantId, Func<int> tolerance)
        {
            return EffectLocaKey.Format(new { sentiment = MaxSentiment, tolerance = tolerance(), quadrant = quadrantId.ToNameLocaKey().Localize() });
        }

        public void DoTick()
        {
            if (--_ticksUntilChange > 0)
            {
                return;
            }

            _ticksUntilChange = SentimentChangeIntervalInTicks;
            Sentiment = Mathf.Clamp(Sentiment + SentimentChange, 0, MaxSentiment);
            _changed.OnNext(this);
        }

        public IObservable<IPhilosophy> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        private LocaKey EffectLocaKey => new(TableReferenceId.Factions, $"philosophy.{Type}.effect");
    }
}
