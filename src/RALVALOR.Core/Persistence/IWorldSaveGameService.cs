namespace RALVALOR.Core.Persistence
{
    public interface IWorldSaveGameService
    {
    }
}
