/*
 * A cost that removes one unit of a journey item picked when the result was created.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys.Inventory;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Costs.LoseRandomJourneyItem
{
    /// <summary>
    /// One of the journey items is lost; without any item the cost cannot be paid.
    /// </summary>
    public class LoseRandomJourneyItemCostResult : IJourneyEventOptionCostResult
    {
        /// <summary>
        /// The key is the shared cost prefix followed by the enum name.
        /// </summary>
        private static readonly LocaKey DescriptionLocaKey =
            new(TableReferenceId.JourneyEvents, $"{JourneyEventOptionCostResultExtension.DescriptionKeyPrefix}{JourneyEventOptionCostType.LoseRandomJourneyItem}");

        /// <summary>
        /// Null when the inventory held no journey item at creation.
        /// </summary>
        private readonly JourneyItem? _item;

        public LoseRandomJourneyItemCostResult(JourneyItem? item)
        {
            _item = item;
        }

        /// <summary>
        /// Gives the enum default when no item was picked.
        /// </summary>
        public JourneyItem Item => _item.GetValueOrDefault();

        /// <summary>
        /// The item placeholder is empty when no item was picked.
        /// </summary>
        public string Description => DescriptionLocaKey.Format(new
        {
            item = _item.HasValue ? Item.ToNameLocaKey().Localize() : string.Empty
        });

        public JourneyStatsChanges StatsChanges => JourneyStatsChanges.None;

        public bool CanBePaidFrom(IJourneyInventory inventory)
        {
            // Checks the current inventory as well as the pick, so the item must still be present
            // at payment time.
            return _item.HasValue && inventory.Amount(new JourneyItemInventorySlotIdentifier(Item)) > 0;
        }

        public void Pay(JourneyInventory inventory)
        {
            // Removes exactly one unit; callers check CanBePaidFrom first.
            inventory.Remove(new JourneyItemInventorySlotIdentifier(Item), 1);
        }
    }
}
