using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Costs
{
    public static class JourneyEventOptionCostResultExtension
    {
        public const string DescriptionKeyPrefix = "journeyEventCost.";

        /// <summary>
        /// The description keys of the journey event option costs: the keys of the JourneyEvents table that start with the prefix.
        /// </summary>
        public static IEnumerable<LocaKey> AllDescriptionLocaKeys()
        {
            return LocaKey.Instances.Where(key => key.TableReferenceId == TableReferenceId.JourneyEvents && key.Key.StartsWith(DescriptionKeyPrefix));
        }
    }
}
