namespace RALVALOR.Core.Models.Journeys.Inventory
{
    public class JourneyEmptyInventorySlot
    {
    }
}
