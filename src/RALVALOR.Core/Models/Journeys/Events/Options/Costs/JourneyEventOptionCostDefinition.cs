/*
 * Turns a serialized option cost into a result for the current inventory.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs.LoseRandomJourneyItem;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util.Randomness;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Costs
{
    [Serializable]
    public class JourneyEventOptionCostDefinition
    {
        [SerializeField] private JourneyEventOptionCostType type;
        [SerializeField] private ResourceType resourceType;
        [SerializeField] private int amount;

        public IJourneyEventOptionCostResult CreateResult(IJourneyInventory inventory)
        {
            // Resource costs ignore the inventory; every other type is treated as losing a random
            // journey item.
            if (type == JourneyEventOptionCostType.Resource)
            {
                return new ResourceCostResult(resourceType, amount);
            }

            // Only journey item slots are candidates; with none, the result holds no item and can
            // never be paid.
            var items = inventory.Slots.Select(slot => slot.Identifier).OfType<JourneyItemInventorySlotIdentifier>().ToList();
            return new LoseRandomJourneyItemCostResult(items.Count > 0 ? items.TakeRandomOne().JourneyItem : null);
        }
    }
}
