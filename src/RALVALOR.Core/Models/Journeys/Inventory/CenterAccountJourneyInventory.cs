/*
 * Adapts the centre's resource storage to the journey inventory interface. Slots are rebuilt from
 * the storage on each read, adding sends resources straight into the storage, and removing takes
 * them out, so a journey can pack from it and hand its haul back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;

namespace RALVALOR.Core.Models.Journeys.Inventory
{
    /// <summary>
    /// The centre's account as a journey inventory: it offers the food and wood it holds (the resources whose
    /// changes a journey's stats show) and takes every resource brought home.
    /// </summary>
    public class CenterAccountJourneyInventory : IJourneyInventory
    {
        private static readonly ResourceType[] OfferedResources = { ResourceType.Food, ResourceType.Wood };

        private readonly IResourceStorage _account;

        public CenterAccountJourneyInventory(IResourceStorage account)
        {
            _account = account;
        }

        public int Capacity => OfferedResources.Length;

        /// <summary>
        /// There is one slot per offered resource with a positive amount, not split by stack size:
        /// 35 food is a single slot of 35.
        /// </summary>
        public IReadOnlyList<IJourneyInventorySlot> Slots => OfferedResources
            .Select(type => new JourneyResourceInventorySlotIdentifier(type))
            .Select(identifier => identifier.CreateSlot(Amount(identifier)))
            .Where(slot => slot.Amount > 0)
            .ToList();

        public bool HasAny => Slots.Count > 0;

        public int Amount(JourneyItemInventorySlotIdentifier slotIdentifier)
        {
            return 0;
        }

        public int Amount(JourneyResourceInventorySlotIdentifier slotIdentifier)
        {
            return (int)_account.Amount(slotIdentifier.ResourceType);
        }

        /// <summary>
        /// Takes all of a resource; a journey item does not fit.
        /// </summary>
        public int AddUntilSlotIsFull(IJourneyInventorySlotIdentifier identifier, int amount)
        {
            // Returning the full amount tells JourneyInventory.AddAll that nothing fit, so in a
            // transfer a journey item stays in its source.
            if (identifier is not JourneyResourceInventorySlotIdentifier resource)
            {
                return amount;
            }

            // Any resource type is taken, not only the offered ones, and there is no limit, so
            // nothing is left over.
            _account.Add(resource.ResourceType, amount);
            return 0;
        }

        public void Remove(IJourneyInventorySlot slot, int amount)
        {
            // The slot must hold a resource; slots from this class always do.
            _account.RemoveUpTo(((JourneyResourceInventorySlotIdentifier)slot.Identifier).ResourceType, amount);
        }

        public void Clear()
        {
            throw new NotSupportedException("The centre's account is not emptied by a journey.");
        }

        public void TransferAllToOtherInventory(IJourneyInventory otherInventory)
        {
            JourneyInventory.TransferAll(this, otherInventory);
        }

        public IObservable<Unit> OnChangedAsObservable()
        {
            return _account.OnChangedAsObservable().AsUnitObservable();
        }
    }
}
