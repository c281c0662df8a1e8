namespace RALVALOR.Core.Models.Tribe.Stability
{
    public interface IStabilityService
    {
    }
}
