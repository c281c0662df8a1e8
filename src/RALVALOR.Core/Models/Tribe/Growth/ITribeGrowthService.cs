/*
 * Exposes the tribe's growth, which the service charges each tick.
 */
namespace RALVALOR.Core.Models.Tribe.Growth
{
    public interface ITribeGrowthService
    {
        ITribeGrowth Growth { get; }
    }
}
