namespace RALVALOR.Core.Models.Journeys.Events.Options.Conditions
{
    public class RandomService
    {
    }
}
