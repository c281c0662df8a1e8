/*
 * The slot type a resource identifier creates; it adds nothing to the base.
 */
namespace RALVALOR.Core.Models.Journeys.Inventory
{
    public class JourneyResourceInventorySlot : JourneyInventorySlot
    {
        public JourneyResourceInventorySlot(JourneyResourceInventorySlotIdentifier identifier, int amount) : base(identifier, amount)
        {
        }
    }
}
