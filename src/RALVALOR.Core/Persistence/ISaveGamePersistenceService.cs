namespace RALVALOR.Core.Persistence
{
    public interface ISaveGamePersistenceService
    {
    }
}
