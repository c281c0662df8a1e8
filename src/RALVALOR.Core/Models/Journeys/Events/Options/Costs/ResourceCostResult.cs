/*
 * A cost of a fixed amount of one resource from the journey inventory, shown as text and as a
 * stats change.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Costs
{
    public class ResourceCostResult : IJourneyEventOptionCostResultTextOnly
    {
        /// <summary>
        /// The key is the shared cost prefix followed by the enum name.
        /// </summary>
        private static readonly LocaKey DescriptionLocaKey =
            new(TableReferenceId.JourneyEvents, $"{JourneyEventOptionCostResultExtension.DescriptionKeyPrefix}{JourneyEventOptionCostType.Resource}");

        private readonly JourneyResourceInventorySlotIdentifier _identifier;
        private readonly int _amount;

        public ResourceCostResult(ResourceType resourceType, int amount)
        {
            _identifier = new JourneyResourceInventorySlotIdentifier(resourceType);
            _amount = amount;
        }

        /// <summary>
        /// An amount of 3 gives -3 followed by a space and the localized resource name.
        /// </summary>
        public string Text => $"-{_amount} {_identifier.ResourceType.ToNameLocaKey().Localize()}";

        public string Description => DescriptionLocaKey.Format(new
        {
            amount = _amount,
            resource = _identifier.ResourceType.ToNameLocaKey().Localize()
        });

        /// <summary>
        /// Only food and wood show in the stats: 3 food gives a food change of -3, and other
        /// resources give no change. The first two values stay 0.
        /// </summary>
        public JourneyStatsChanges StatsChanges => new(0f, 0f,
            _identifier.ResourceType == ResourceType.Food ? -_amount : 0,
            _identifier.ResourceType == ResourceType.Wood ? -_amount : 0);

        public bool CanBePaidFrom(IJourneyInventory inventory)
        {
            // Payable when the inventory holds at least the amount.
            return inventory.Amount(_identifier) >= _amount;
        }

        public void Pay(JourneyInventory inventory)
        {
            inventory.Remove(_identifier, _amount);
        }
    }
}
