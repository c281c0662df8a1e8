namespace RALVALOR.Core.Models.Cohesion
{
    public static class CohesionServiceExtensions
    {
    }
}
