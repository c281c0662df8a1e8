namespace RALVALOR.Core.Models.ResourceDeduction
{
    /// <summary>
    /// A loss of a resource of a quadrant that goes on every tick.
    /// </summary>
    public interface IResourceDeductionOverTime
    {
        ResourceDeductionReason Reason { get; }

        float DeductionPerHour { get; }

        /// <summary>
        /// What was taken so far.
        /// </summary>
        float TotalDeduction { get; }
    }
}
