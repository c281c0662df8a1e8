/*
 * Exposes the run being played to other services.
 */
namespace RALVALOR.Core.Models.Run
{
    public interface IRunService
    {
        Run Run { get; }
    }
}
