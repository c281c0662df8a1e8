using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.StartingChoices.Options.Effects
{
    public static class StartingChoiceEffectResultExtensions
    {
        public const string DescriptionKeyPrefix = "startingChoiceEffect.";

        public static LocaKey ToDescriptionLocaKey(this StartingChoiceEffectType type)
        {
            return new LocaKey(TableReferenceId.Settings, $"{DescriptionKeyPrefix}{type}");
        }

        /// <summary>
        /// The description keys of the starting choice effects, one for each type of effect.
        /// </summary>
        public static IEnumerable<LocaKey> AllDescriptionLocaKeys()
        {
            return Enums.GetValues<StartingChoiceEffectType>().Select(ToDescriptionLocaKey);
        }
    }
}
