using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.ResourceDeduction
{
    /// <summary>
    /// Why a resource is lost over time: fires burn wood, locusts eat food.
    /// </summary>
    public enum ResourceDeductionReason
    {
        Fire,
        Locusts
    }

    public static class ResourceDeductionReasonExtensions
    {
        public static LocaKey ToNameLocaKey(this ResourceDeductionReason value)
        {
            return new LocaKey(TableReferenceId.Description, $"resourceBar.deduction.{value}");
        }
    }
}
