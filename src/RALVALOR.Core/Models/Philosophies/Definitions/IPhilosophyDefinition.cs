/*
 * Describes the settings of one philosophy: its type, the ceiling of its sentiment and how many
 * ticks pass between sentiment changes. PhilosophyDefinition reads these from serialized fields.
 */
using System;
using RALVALOR.Core.Models.Factions.Philosophical;
using UnityEngine;

namespace RALVALOR.Core.Models.Philosophies.Definitions
{
    public interface IPhilosophyDefinition
    {
        PhilosophyType Type { get; }

        int MaxSentiment { get; }

        /// <summary>
        /// Ticks between two changes of the sentiment.
        /// </summary>
        int SentimentChangeIntervalInTicks { get; }
    }

    [Serializable]
    public class PhilosophyDefinition : IPhilosophyDefinition
    {
        [SerializeField] private PhilosophyType type;
        /// <summary>
        /// The defaults of 10 and 480 hold when the data sets nothing. Philosophy counts the
        /// interval down by one on each DoTick.
        /// </summary>
        [SerializeField] private int maxSentiment = 10;
        [SerializeField] private int sentimentChangeIntervalInTicks = 480;

        public PhilosophyType Type => type;

        public int MaxSentiment => maxSentiment;

        public int SentimentChangeIntervalInTicks => sentimentChangeIntervalInTicks;
    }
}
