/*
 * Names the run's acts and builds each act's GameUI keys and USS class name from the member's
 * name.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Acts
{
    /// <summary>
    /// The acts of a run; the balancing defines them.
    /// </summary>
    public enum ActId
    {
        Arrival,
        Expansion
    }

    public static class ActIdExtensions
    {
        public static LocaKey ToNameLocaKey(this ActId value)
        {
            // Expansion gives act.Expansion.name; the caption and description keys differ only in
            // their last part.
            return new LocaKey(TableReferenceId.GameUI, $"act.{value}.name");
        }

        public static LocaKey ToCaptionLocaKey(this ActId value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"act.{value}.caption");
        }

        public static LocaKey ToDescriptionLocaKey(this ActId value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"act.{value}.description");
        }

        public static string ToUssClassName(this ActId value)
        {
            // Renaming a member changes this class name, so the style sheets must follow the
            // rename.
            return $"act-{value.ToKebabCase(true)}";
        }
    }
}
