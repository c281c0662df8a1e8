namespace RALVALOR.Core.Models.Journeys.Inventory
{
    /// <summary>
    /// A slot that holds up to <see cref="AmountPerSlot"/> of one thing.
    /// </summary>
    public abstract class JourneyInventorySlot : IJourneyInventorySlot
    {
        protected JourneyInventorySlot(IJourneyInventorySlotIdentifier identifier, int amount)
        {
            Identifier = identifier;
            Amount = amount;
        }

        public IJourneyInventorySlotIdentifier Identifier { get; }

        public int Amount { get; set; }

        public int AmountPerSlot => Identifier.AmountPerSlot;

        public int SpaceLeft => AmountPerSlot - Amount;

        public bool DisplayAmount => AmountPerSlot > 1;
    }
}
