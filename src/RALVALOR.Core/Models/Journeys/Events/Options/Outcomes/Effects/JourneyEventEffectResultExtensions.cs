using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects
{
    public static class JourneyEventEffectResultExtensions
    {
        public const string DescriptionKeyPrefix = "journeyEventEffect.";

        /// <summary>
        /// The description keys of the journey event effects: the keys of the JourneyEvents table that start with the prefix.
        /// </summary>
        public static IEnumerable<LocaKey> AllDescriptionLocaKeys()
        {
            return LocaKey.Instances.Where(key => key.TableReferenceId == TableReferenceId.JourneyEvents && key.Key.StartsWith(DescriptionKeyPrefix));
        }

        public static LocaKey ToDescriptionLocaKey(this JourneyEventEffectType value)
        {
            return new LocaKey(TableReferenceId.JourneyEvents, $"{DescriptionKeyPrefix}{value}");
        }

        public static LocaKey ToNameLocaKey(this JourneyEventEffectType value)
        {
            return new LocaKey(TableReferenceId.JourneyEvents, $"{DescriptionKeyPrefix}{value}.name");
        }
    }
}
