namespace RALVALOR.Core.Models.Journeys.Inventory
{
    /// <summary>
    /// What an inventory slot holds: a journey item or a resource.
    /// </summary>
    public interface IJourneyInventorySlotIdentifier
    {
        string IconClass { get; }

        string Description { get; }

        /// <summary>
        /// How many of it fit in one slot.
        /// </summary>
        int AmountPerSlot { get; }

        /// <summary>
        /// A slot that holds it.
        /// </summary>
        IJourneyInventorySlot CreateSlot(int amount);
    }
}
