using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// A thing explorers can find on a journey and carry in its inventory; brought home, it gives the tribe its perk.
    /// </summary>
    public enum JourneyItem
    {
        Locus,
        Thuk
    }

    public static class JourneyItemExtensions
    {
        public static LocaKey ToNameLocaKey(this JourneyItem value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-item.{value}.name");
        }

        public static LocaKey ToEffectLocaKey(this JourneyItem value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-item.{value}.effect");
        }

        public static string LocalizeEffect(this JourneyItem value)
        {
            return value.ToEffectLocaKey().Localize();
        }

        /// <summary>
        /// The style-sheet class of the item's icon.
        /// </summary>
        public static string ToIconClass(this JourneyItem value)
        {
            return $"icon--journey-item-{value.ToKebabCase()}";
        }
    }
}
