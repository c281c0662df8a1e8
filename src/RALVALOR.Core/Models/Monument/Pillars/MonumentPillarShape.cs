namespace RALVALOR.Core.Models.Monument.Pillars
{
    /// <summary>
    /// The shapes of the pillars (a prefab each). The values come with the monument's data.
    /// </summary>
    public enum MonumentPillarShape
    {
        Short,
        Tall
    }
}
