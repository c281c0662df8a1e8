/*
 * Contract for a service that is advanced one tick at a time.
 */
namespace RALVALOR.Core.AutoPlay
{
    public interface IAutoPlayService
    {
        void Tick();
    }
}
