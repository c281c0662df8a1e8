/*
 * Single shared placeholder for a free slot that is also its own identifier: it holds nothing,
 * takes nothing, shows no amount, gives string.Empty for icon class and description, and
 * CreateSlot returns the same instance.
 */
namespace RALVALOR.Core.Models.Journeys.Inventory
{
    /// <summary>
    /// A free slot, as the inventory shows it.
    /// </summary>
    public class JourneyEmptyInventorySlot : IJourneyInventorySlot, IJourneyInventorySlotIdentifier
    {
        public static readonly IJourneyInventorySlot Instance = new JourneyEmptyInventorySlot();

        private JourneyEmptyInventorySlot()
        {
        }

        public IJourneyInventorySlotIdentifier Identifier => this;

        public int Amount => 0;

        public int AmountPerSlot => 0;

        public bool DisplayAmount => false;

        public string IconClass => string.Empty;

        public string Description => string.Empty;

        public IJourneyInventorySlot CreateSlot(int amount)
        {
            return this;
        }
    }
}
