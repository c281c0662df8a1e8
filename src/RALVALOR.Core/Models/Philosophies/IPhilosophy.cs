using System;
using RALVALOR.Core.Models.Factions.Philosophical;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Philosophies
{
    /// <summary>
    /// One side of a philosophy axis in a quadrant, with the tribe's sentiment for it.
    /// </summary>
    public interface IPhilosophy
    {
        PhilosophyType Type { get; }

        QuadrantId QuadrantId { get; }

        int Sentiment { get; }

        int MaxSentiment { get; }

        /// <summary>
        /// How much the sentiment changes every <see cref="SentimentChangeIntervalInTicks"/>.
        /// </summary>
        int SentimentChange { get; }

        int SentimentChangeIntervalInTicks { get; }

        IPhilosophyFaction Faction { get; }

        IModifications EffectStrengthModifications { get; }

        IModifications NegativeToleranceEffectStrengthModifications { get; }

        string LocalizedEffect(Func<int> tolerance);

        string LocalizedMaxEffect(QuadrantId quadrantId, Func<int> tolerance);

        IObservable<IPhilosophy> OnChangedAsObservable();
    }
}
