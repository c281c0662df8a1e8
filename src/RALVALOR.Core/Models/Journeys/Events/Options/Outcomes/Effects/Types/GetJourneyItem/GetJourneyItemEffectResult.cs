namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects.Types.GetJourneyItem
{
    public class GetJourneyItemEffectResult
    {
    }
}
