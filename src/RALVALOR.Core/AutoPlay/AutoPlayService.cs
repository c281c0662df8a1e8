namespace RALVALOR.Core.AutoPlay
{
    /// <summary>
    /// Plays the run on its own where a configuration asks for it; no configuration of this build does, so the
    /// player plays every tick.
    /// </summary>
    public class AutoPlayService : IAutoPlayService
    {
        public void Tick()
        {
        }
    }
}
