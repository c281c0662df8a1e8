using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// Amounts of resources (costs, refunds, loads), at most one entry per type.
    /// </summary>
    [Serializable]
    public class Resources : IEnumerable<ResourceAmount>
    {
        [SerializeField] private List<ResourceAmount> amounts = new();

        public float Amount(ResourceType type)
        {
            return amounts.Where(entry => entry.Type == type).Sum(entry => entry.Amount);
        }

        /// <summary>
        /// A copy with the amount of the type raised by the given amount.
        /// </summary>
        public Resources With(ResourceType type, float amount)
        {
            var result = new Resources();
            result.amounts.AddRange(amounts.Where(entry => entry.Type != type));
            result.amounts.Add(new ResourceAmount(type, Amount(type) + amount));
            return result;
        }

        /// <summary>
        /// A copy with every amount multiplied by the factor.
        /// </summary>
        public Resources Multiply(float factor)
        {
            var result = new Resources();
            result.amounts.AddRange(amounts.Select(entry => new ResourceAmount(entry.Type, entry.Amount * factor)));
            return result;
        }

        public string Localize(string format = "0")
        {
            return LocalizeColored((_, _) => true, format);
        }

        /// <summary>
        /// The amounts with their names; an amount that fails the check is red.
        /// </summary>
        public string LocalizeColored(Func<ResourceType, float, bool> check, string format = "0")
        {
            return string.Join("  ", amounts.Select(entry =>
            {
                string text = $"{entry.Amount.ToString(format, CultureInfo.InvariantCulture)} {entry.Type.Localize()}";
                return check(entry.Type, entry.Amount) ? text : $"<red>{text}</red>";
            }));
        }

        public IEnumerator<ResourceAmount> GetEnumerator()
        {
            return amounts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
