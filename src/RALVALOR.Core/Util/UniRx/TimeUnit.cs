/*
 * Builds localization keys in the unit texts table from the enum member's name, so Days with the
 * short timespan gives "time-unit.Days.timespan-short"; renaming a member changes all of its keys.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Util.UniRx
{
    public enum TimeUnit
    {
        Days,
        Hours
    }

    public static class TimeUnitExtensions
    {
        public static LocaKey ToNameLocaKey(this TimeUnit value)
        {
            return new LocaKey(TableReferenceId.UnitTexts, $"time-unit.{value}.name");
        }

        public static LocaKey ToTimespanLocaKey(this TimeUnit value)
        {
            return new LocaKey(TableReferenceId.UnitTexts, $"time-unit.{value}.timespan");
        }

        public static LocaKey ToTimespanShortLocaKey(this TimeUnit value)
        {
            return new LocaKey(TableReferenceId.UnitTexts, $"time-unit.{value}.timespan-short");
        }
    }
}
