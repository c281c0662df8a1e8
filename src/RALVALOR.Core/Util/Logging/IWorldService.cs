namespace RALVALOR.Core.Util.Logging
{
    public interface IWorldService
    {
    }
}
