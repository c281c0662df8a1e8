using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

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
        /// Up to the given number of the elements, each at most once, drawn from the game's reproducible randomness.
        /// </summary>
        public static IReadOnlyList<T> TakeRandom<T>(this IEnumerable<T> source, int count)
        {
            List<T> remaining = source.ToList();
            var taken = new List<T>();
            while (taken.Count < count && remaining.Count > 0)
            {
                int index = Random.Range(0, remaining.Count);
                taken.Add(remaining[index]);
                remaining.RemoveAt(index);
            }

            return taken;
        }

        /// <summary>
        /// A value between the range's x and y; for looks, outside the reproducible state.
        /// </summary>
        public static float GetRandomValue(this Vector2 range)
        {
            return Random.NonDeterministicRange(range.x, range.y);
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
