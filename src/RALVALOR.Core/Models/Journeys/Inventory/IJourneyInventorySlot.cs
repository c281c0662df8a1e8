namespace RALVALOR.Core.Models.Journeys.Inventory
{
    public interface IJourneyInventorySlot
    {
    }
}
