namespace RALVALOR.Core.Models.Journeys.Perks
{
    public class JourneyItemDefinitions
    {
    }
}
