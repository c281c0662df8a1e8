namespace RALVALOR.Core.Models.Journeys
{
    public interface IJourney
    {
    }
}
