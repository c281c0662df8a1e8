/*
 * Saves the run's play time so far into the game data and, on load, restores it so the run's timer
 * counts on from there.
 */
using RALVALOR.Core.Persistence;

namespace RALVALOR.Core.Models.Run
{
    public class RunService : IRunService, IPersistentService
    {
        public Run Run { get; } = new();

        public void WriteTo(GameData gameData)
        {
            gameData.run.playTimeInSeconds = Run.RunPlayTimeInSeconds;
        }

        public void ReadFrom(GameData gameData)
        {
            Run.Restore(gameData.run.playTimeInSeconds);
        }
    }
}
