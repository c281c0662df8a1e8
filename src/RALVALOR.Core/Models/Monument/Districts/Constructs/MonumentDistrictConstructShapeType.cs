namespace RALVALOR.Core.Models.Monument.Districts.Constructs
{
    /// <summary>
    /// The shapes of the constructs of a district (a prefab each). The values come with the monument's data.
    /// </summary>
    public enum MonumentDistrictConstructShapeType
    {
        Block,
        Tower
    }
}
