namespace RALVALOR.Core.Models.Journeys
{
    public class JourneyStatsChanges
    {
    }
}
