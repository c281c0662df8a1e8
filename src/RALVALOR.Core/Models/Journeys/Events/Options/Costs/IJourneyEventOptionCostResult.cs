using RALVALOR.Core.Models.Journeys.Inventory;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Costs
{
    /// <summary>
    /// What an option takes from the journey's inventory.
    /// </summary>
    public interface IJourneyEventOptionCostResult
    {
        string Description { get; }

        JourneyStatsChanges StatsChanges { get; }

        bool CanBePaidFrom(IJourneyInventory inventory);

        void Pay(JourneyInventory inventory);
    }
}
