namespace RALVALOR.Core.Models.Medicine.Distribution
{
    public interface IMedicineDistributionService
    {
    }
}
