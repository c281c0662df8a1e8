namespace RALVALOR.Core.Models.ResourceDeduction
{
    public interface IResourceDeductionOverTimeService
    {
    }
}
