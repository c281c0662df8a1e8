namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects
{
    /// <summary>
    /// An effect shown as a short text.
    /// </summary>
    public interface IJourneyEventEffectResultTextOnly : IJourneyEventEffectResult
    {
        string Text { get; }

        string Description { get; }
    }
}
