namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects
{
    public interface IJourneyEventEffectResultTextOnly
    {
    }
}
