namespace RALVALOR.Core.Models.Journeys.Events.Options
{
    public interface IJourneyEventOptionDefinition
    {
    }
}
