/*
 * Removes entries by a test on their keys; the matching keys are copied to a list first, because
 * changing a dictionary while walking its Keys breaks the walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Core.Util.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Removes the entries whose keys match.
        /// </summary>
        public static void RemoveAll<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Func<TKey, bool> match)
        {
            foreach (TKey key in dictionary.Keys.Where(match).ToList())
            {
                dictionary.Remove(key);
            }
        }
    }
}
