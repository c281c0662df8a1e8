namespace RALVALOR.Core.Models.Journeys.Events.Options.Costs
{
    public interface IJourneyEventOptionCostResultTextOnly
    {
    }
}
