/*
 * Exposes the tribe's panic to code that depends only on this interface.
 */
namespace RALVALOR.Core.Models.Tribe.Panic
{
    public interface ITribePanicService
    {
        ITribePanic Panic { get; }
    }
}
