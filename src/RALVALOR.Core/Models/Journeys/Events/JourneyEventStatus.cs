namespace RALVALOR.Core.Models.Journeys.Events
{
    public enum JourneyEventStatus
    {
        Passed,
    }
}
