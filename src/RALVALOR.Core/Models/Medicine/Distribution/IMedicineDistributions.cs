using RALVALOR.Core.Models.Medicine.Effects;

namespace RALVALOR.Core.Models.Medicine.Distribution
{
    /// <summary>
    /// The medicine distributions of a quadrant, one per medicine.
    /// </summary>
    public interface IMedicineDistributions
    {
        IMedicineDistribution GetDistribution(MedicineConsumptionType type);
    }
}
