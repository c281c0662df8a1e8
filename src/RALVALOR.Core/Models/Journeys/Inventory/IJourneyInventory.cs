using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models.Journeys.Inventory
{
    public interface IJourneyInventory
    {
        /// <summary>
        /// How many slots it has.
        /// </summary>
        int Capacity { get; }

        IReadOnlyList<IJourneyInventorySlot> Slots { get; }

        bool HasAny { get; }

        int Amount(JourneyItemInventorySlotIdentifier slotIdentifier);

        int Amount(JourneyResourceInventorySlotIdentifier slotIdentifier);

        /// <summary>
        /// Adds up to the amount into one slot (one that holds the same and has room, else a free one).
        /// </summary>
        /// <returns>How many did not fit.</returns>
        int AddUntilSlotIsFull(IJourneyInventorySlotIdentifier identifier, int amount);

        void Remove(IJourneyInventorySlot slot, int amount);

        void Clear();

        /// <summary>
        /// Moves as much as the other inventory takes into it.
        /// </summary>
        void TransferAllToOtherInventory(IJourneyInventory otherInventory);

        /// <summary>
        /// Now, then on each change.
        /// </summary>
        IObservable<Unit> OnChangedAsObservable();
    }
}
