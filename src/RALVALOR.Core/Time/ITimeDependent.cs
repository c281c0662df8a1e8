namespace RALVALOR.Core.Time
{
    /// <summary>
    /// A part of the model that changes with time: the world hands it each tick.
    /// </summary>
    public interface ITimeDependent
    {
        void DoTick(Tick tick);
    }
}
