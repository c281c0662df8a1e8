using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Messages.Events
{
    /// <summary>
    /// Whether an option's conditions hold: a failed option is shown but cannot be chosen, a hidden one is not shown.
    /// </summary>
    public enum EventOptionConditionEvaluationResult
    {
        Fulfilled,
        Failed,
        Hidden
    }

    public static class EventOptionConditionEvaluationResultExtensions
    {
        public static string ToUssClassName(this EventOptionConditionEvaluationResult value)
        {
            return $"condition-{value.ToKebabCase()}";
        }
    }
}
