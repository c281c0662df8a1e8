using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Caravan
{
    /// <summary>
    /// Amounts of resources, as a caravan takes them along.
    /// </summary>
    public class Resources
    {
        private readonly Dictionary<ResourceType, int> _amounts = new();

        public IReadOnlyDictionary<ResourceType, int> Amounts => _amounts;

        public Resources With(ResourceType resourceType, int amount)
        {
            _amounts[resourceType] = _amounts.GetValueOrDefault(resourceType) + amount;
            return this;
        }

        /// <summary>
        /// The amounts, one per line; those for which the condition fails in red.
        /// </summary>
        public string LocalizeColored(Func<ResourceType, int, bool> condition)
        {
            return string.Join("\n", _amounts.Select(pair =>
            {
                string text = $"{pair.Value} {pair.Key.ToNameLocaKey().Localize()}";
                return condition(pair.Key, pair.Value) ? text : $"<red>{text}</red>".ReplaceColors();
            }));
        }
    }
}
