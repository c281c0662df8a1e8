/*
 * Exposes the tribe's stability, whose value shifts the panic and riot thresholds.
 */
namespace RALVALOR.Core.Models.Tribe.Stability
{
    public interface IStabilityService
    {
        IStability Stability { get; }
    }
}
