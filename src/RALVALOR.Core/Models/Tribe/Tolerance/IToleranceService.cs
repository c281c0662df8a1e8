/*
 * Exposes the tribe's tolerance scale value through one property.
 */
namespace RALVALOR.Core.Models.Tribe.Tolerance
{
    public interface IToleranceService
    {
        ITolerance Tolerance { get; }
    }
}
