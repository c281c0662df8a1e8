/*
 * Gives the medicine distributions of one quadrant, looked up by its id.
 */
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Medicine.Distribution
{
    public interface IMedicineDistributionService
    {
        IMedicineDistributions GetDistributions(QuadrantId quadrantId);
    }
}
