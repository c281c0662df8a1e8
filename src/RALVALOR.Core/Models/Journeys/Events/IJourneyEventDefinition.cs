namespace RALVALOR.Core.Models.Journeys.Events
{
    public interface IJourneyEventDefinition
    {
    }
}
