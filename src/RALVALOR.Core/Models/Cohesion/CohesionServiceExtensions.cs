using RALVALOR.Core.Attributes;

namespace RALVALOR.Core.Models.Cohesion
{
    /// <summary>
    /// Cohesion values in texts: green from 0 on, red below.
    /// </summary>
    public static class CohesionServiceExtensions
    {
        public static string ColorizeCohesion(this float cohesion)
        {
            return AttributeColorizeExtensions.Colorize(cohesion.ToString("0"), cohesion < 0f);
        }
    }
}
