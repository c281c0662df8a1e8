namespace RALVALOR.Core.Models.Journeys.Events.Options.Costs
{
    /// <summary>
    /// A cost shown as a short text.
    /// </summary>
    public interface IJourneyEventOptionCostResultTextOnly : IJourneyEventOptionCostResult
    {
        string Text { get; }
    }
}
