/*
 * Keeps the run's single Tick behind ITickService and, as a persistent service, writes that Tick
 * into the game data and restores it from there.
 */
using RALVALOR.Core.Persistence;

namespace RALVALOR.Core.Time
{
    public interface ITickService
    {
        Tick Tick { get; }
    }

    /// <summary>
    /// Holds the clock of the run.
    /// </summary>
    public class TickService : ITickService, IPersistentService
    {
        public Tick Tick { get; } = new();

        public void WriteTo(GameData gameData)
        {
            gameData.tick = Tick;
        }

        public void ReadFrom(GameData gameData)
        {
            // The Tick property is get-only, so restoring copies round and speed level into the
            // same instance and existing subscribers keep their subscriptions.
            Tick.Restore(gameData.tick);
        }
    }
}
