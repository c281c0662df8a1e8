/*
 * The slot type a journey item identifier creates; it adds nothing to the base.
 */
namespace RALVALOR.Core.Models.Journeys.Inventory
{
    public class JourneyItemInventorySlot : JourneyInventorySlot
    {
        public JourneyItemInventorySlot(JourneyItemInventorySlotIdentifier identifier, int amount) : base(identifier, amount)
        {
        }
    }
}
