namespace RALVALOR.Core.Models.InnerConflict
{
    public enum InnerConflictStatus
    {
        Locked,
        Progressing,
        Active,
        Finished,
        Paused,
    }
}
