namespace RALVALOR.Core.Persistence
{
    /// <summary>
    /// A service whose state is part of the run's save game.
    /// </summary>
    public interface IPersistentService
    {
        void WriteTo(GameData gameData);

        void ReadFrom(GameData gameData);
    }
}
