namespace RALVALOR.Core.Models.Journeys.Events.Categories
{
    public class JourneyEventCategories
    {
    }
}
