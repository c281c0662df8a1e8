namespace RALVALOR.Core.Models.ResourceDeduction
{
    public interface IResourceDeductionOverTime
    {
    }
}
