namespace RALVALOR.Core.Models.Tutorials
{
    /// <summary>
    /// What has to be done before a tutorial step can be left.
    /// </summary>
    public interface ITutorialStepCondition
    {
        bool IsFulfilled { get; }
    }
}
