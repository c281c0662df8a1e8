/*
 * Identifies a journey item in an inventory, with one of it per slot. Identifiers for the same
 * item are equal, so inventories find and sum slots by item.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Journeys.Inventory
{
    /// <summary>
    /// A journey item; each one takes a slot of its own.
    /// </summary>
    public sealed class JourneyItemInventorySlotIdentifier : IJourneyInventorySlotIdentifier
    {
        public JourneyItemInventorySlotIdentifier(JourneyItem journeyItem)
        {
            JourneyItem = journeyItem;
        }

        public JourneyItem JourneyItem { get; }

        public string IconClass => JourneyItem.ToIconClass();

        /// <summary>
        /// The localized name, a blank line, then the item's localized effect.
        /// </summary>
        public string Description => $"{JourneyItem.ToNameLocaKey().Localize()}\n\n{JourneyItem.LocalizeEffect()}";

        public int AmountPerSlot => 1;

        public IJourneyInventorySlot CreateSlot(int amount)
        {
            return new JourneyItemInventorySlot(this, amount);
        }

        public override bool Equals(object obj)
        {
            // Equals and GetHashCode use only the item, so the two stay consistent.
            return obj is JourneyItemInventorySlotIdentifier other && other.JourneyItem == JourneyItem;
        }

        public override int GetHashCode()
        {
            return JourneyItem.GetHashCode();
        }
    }
}
