using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RALVALOR.Core.Util
{
    /// <summary>
    /// The distinct values of an enum (a value with several names comes once).
    /// </summary>
    public static class Enums
    {
        private static readonly ConcurrentDictionary<Enum, string> Names = new();

        public static IEnumerable<T> GetValues<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Distinct();
        }

        /// <summary>
        /// The value's first declared name (a value's other names come after it), where ToString gives any of them.
        /// </summary>
        public static string NameOf(Enum value)
        {
            return Names.GetOrAdd(value, _ => value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(field => field.GetValue(null)!.Equals(value))?.Name ?? value.ToString());
        }

        /// <summary>
        /// Whether the value is the enum's last one.
        /// </summary>
        public static bool IsLast<T>(T value) where T : struct, Enum
        {
            return GetValues<T>().Last().Equals(value);
        }
    }
}
