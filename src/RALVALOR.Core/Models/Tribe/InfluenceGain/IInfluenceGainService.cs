/*
 * Exposes the tribe's daily influence gain, which the service keeps current.
 */
namespace RALVALOR.Core.Models.Tribe.InfluenceGain
{
    public interface IInfluenceGainService
    {
        IInfluenceGain InfluenceGain { get; }
    }
}
