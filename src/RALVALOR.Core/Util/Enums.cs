using System;
using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Core.Util
{
    /// <summary>
    /// The distinct values of an enum (a value with several names comes once).
    /// </summary>
    public static class Enums
    {
        public static IEnumerable<T> GetValues<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Distinct();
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
