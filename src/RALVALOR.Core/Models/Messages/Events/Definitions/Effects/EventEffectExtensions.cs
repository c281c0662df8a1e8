/*
 * Builds GameData localization keys for event effect descriptions from the enum name, so
 * ChangeResource gives "eventEffect.ChangeResource"; AllDescriptionLocaKeys yields one key per
 * effect type.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Messages.Events.Definitions.Effects
{
    public static class EventEffectExtensions
    {
        public static LocaKey ToDescriptionLocaKey(this EventEffectType type)
        {
            return new LocaKey(TableReferenceId.GameData, $"eventEffect.{type}");
        }

        public static IEnumerable<LocaKey> AllDescriptionLocaKeys()
        {
            return Enums.GetValues<EventEffectType>().Select(ToDescriptionLocaKey);
        }
    }
}
