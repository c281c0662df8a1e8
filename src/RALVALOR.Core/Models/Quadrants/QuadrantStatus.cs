namespace RALVALOR.Core.Models.Quadrants
{
    /// <summary>
    /// How far the tribe has come with a quadrant: locked (visible beyond the border), prepared for an outpost
    /// (discovered), with its outpost set up (unlocked), or lost.
    /// </summary>
    public enum QuadrantStatus
    {
        Undiscovered,
        Discovered,
        Unlocked,
        Destroyed,

        LockedButVisible = Undiscovered
    }

    public static class QuadrantStatusExtensions
    {
        public static bool IsUnavailable(this QuadrantStatus value)
        {
            return value == QuadrantStatus.Destroyed;
        }
    }
}
