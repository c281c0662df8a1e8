namespace RALVALOR.Core.Time
{
    /// <summary>
    /// A service that changes with time: the world hands it each tick, on the world's own thread.
    /// </summary>
    public interface ITimeDependent
    {
        /// <summary>
        /// Called for each tick on the world's thread, so it must only touch what is safe from
        /// there.
        /// </summary>
        void DoTick(Tick tick);
    }
}
