using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.StartingChoices.Options.Effects
{
    public static class StartingChoiceEffectResultExtensions
    {
        public const string DescriptionKeyPrefix = "startingChoiceEffect.";

        /// <summary>
        /// The description keys of the starting choice effects: the keys of the Settings table that start with the prefix.
        /// </summary>
        public static IEnumerable<LocaKey> AllDescriptionLocaKeys()
        {
            return LocaKey.Instances.Where(key => key.TableReferenceId == TableReferenceId.Settings && key.Key.StartsWith(DescriptionKeyPrefix));
        }
    }
}
