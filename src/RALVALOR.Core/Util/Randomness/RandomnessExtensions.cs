using System;
using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Core.Util.Randomness
{
    public static class RandomnessExtensions
    {
        /// <summary>
        /// One of the elements, drawn from the game's reproducible randomness.
        /// </summary>
        public static T TakeRandomOne<T>(this IEnumerable<T> source)
        {
            IReadOnlyList<T> elements = source as IReadOnlyList<T> ?? source.ToList();
            if (elements.Count == 0)
            {
                throw new InvalidOperationException("Cannot take a random element of an empty sequence.");
            }

            return elements[Random.Range(0, elements.Count)];
        }

        /// <summary>
        /// Whether a chance in [0, 1] comes true this time; for looks and sounds, outside the reproducible state.
        /// </summary>
        public static bool Evaluate(this float chance)
        {
            return Random.NonDeterministicRange(0f, 1f) < chance;
        }
    }
}
