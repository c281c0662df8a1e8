namespace RALVALOR.Core.Models.InnerConflict
{
    /// <summary>
    /// Locked until both factions show; Progressing towards breaking out; Active while it is fought out, Paused
    /// while the tribe's cohesion holds; Finished when its time is over.
    /// </summary>
    public enum InnerConflictStatus
    {
        Locked,
        Progressing,
        Active,
        Paused,
        Finished
    }
}
