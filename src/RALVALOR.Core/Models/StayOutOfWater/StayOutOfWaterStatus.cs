namespace RALVALOR.Core.Models.StayOutOfWater
{
    /// <summary>
    /// Whether the tribe is told to stay out of the water (active) or, if not, how dangerous the water is: a warning
    /// while no tile is under water, danger once one is.
    /// </summary>
    public enum StayOutOfWaterStatus
    {
        Warning,
        Danger,
        Active
    }
}
