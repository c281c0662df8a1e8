namespace RALVALOR.Core.Models.Journeys.Events.Options.Costs.LoseRandomJourneyItem
{
    public interface IJourneyEventOptionCostResult
    {
    }
}
