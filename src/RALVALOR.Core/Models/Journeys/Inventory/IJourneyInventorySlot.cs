namespace RALVALOR.Core.Models.Journeys.Inventory
{
    public interface IJourneyInventorySlot
    {
        IJourneyInventorySlotIdentifier Identifier { get; }

        int Amount { get; }

        int AmountPerSlot { get; }

        /// <summary>
        /// Whether the slot shows how many it holds (a stack does, a single item does not).
        /// </summary>
        bool DisplayAmount { get; }
    }
}
