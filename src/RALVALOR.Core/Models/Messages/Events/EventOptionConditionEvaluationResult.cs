namespace RALVALOR.Core.Models.Messages.Events
{
    public enum EventOptionConditionEvaluationResult
    {
        ToUssClassName,
        Failed,
        Hidden,
    }
}
