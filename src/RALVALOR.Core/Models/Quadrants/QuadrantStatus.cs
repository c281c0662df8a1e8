namespace RALVALOR.Core.Models.Quadrants
{
    public enum QuadrantStatus
    {
        LockedButVisible,
        Undiscovered,
        Discovered,
        Unlocked,
        Destroyed,
    }
}
