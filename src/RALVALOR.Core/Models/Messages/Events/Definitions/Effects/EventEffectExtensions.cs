using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Messages.Events.Definitions.Effects
{
    public static class EventEffectExtensions
    {
        public const string DescriptionKeyPrefix = "eventEffect.";

        /// <summary>
        /// The description keys of the event effects: the keys of the GameData table that start with the prefix.
        /// </summary>
        public static IEnumerable<LocaKey> AllDescriptionLocaKeys()
        {
            return LocaKey.Instances.Where(key => key.TableReferenceId == TableReferenceId.GameData && key.Key.StartsWith(DescriptionKeyPrefix));
        }
    }
}
