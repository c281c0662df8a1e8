using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Core.Models.Perks
{
    public static class PerksExtensions
    {
        /// <summary>
        /// One perk per type: several of a type become one grouped perk.
        /// </summary>
        public static IEnumerable<IPerk> GroupByType(this IEnumerable<IPerk> perks)
        {
            return perks.GroupBy(perk => perk.Definition.Type)
                .Select(group => group.Count() == 1 ? group.First() : new GroupedPerk(group.ToList()));
        }
    }
}
