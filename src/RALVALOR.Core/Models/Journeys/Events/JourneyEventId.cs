namespace RALVALOR.Core.Models.Journeys.Events
{
    public class JourneyEventId
    {
    }
}
