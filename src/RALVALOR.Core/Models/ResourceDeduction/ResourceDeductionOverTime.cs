using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Time;

namespace RALVALOR.Core.Models.ResourceDeduction
{
    public class ResourceDeductionOverTime : IResourceDeductionOverTime
    {
        public ResourceDeductionOverTime(QuadrantId quadrantId, ResourceType type, ResourceDeductionReason reason,
            float deductionPerHour)
        {
            QuadrantId = quadrantId;
            Type = type;
            Reason = reason;
            DeductionPerHour = deductionPerHour;
        }

        public QuadrantId QuadrantId { get; }

        public ResourceType Type { get; }

        public ResourceDeductionReason Reason { get; }

        /// <summary>
        /// What it takes per hour; a fire's follows its burning cost.
        /// </summary>
        public float DeductionPerHour { get; set; }

        public float TotalDeduction { get; private set; }

        /// <summary>
        /// Takes one tick's share from the account, as much of it as the account holds.
        /// </summary>
        public void Deduct(IResourceStorage account)
        {
            TotalDeduction += account.RemoveUpTo(Type, DeductionPerHour / Tick.RoundsPerHour);
        }
    }
}
