using System;

namespace RALVALOR.Core.AgentBehaviour.StopAgentInteractions
{
    /// <summary>
    /// The order that the members keep apart (against the plague): for influence it stops their interactions for
    /// <see cref="TotalActiveDuration"/> ticks, then it cools down before it can be given again.
    /// </summary>
    public interface IStopInteractions
    {
        StopInteractionsStatus Status { get; }

        bool CanBeActivated { get; }

        int InfluenceCosts { get; }

        float TotalActiveDuration { get; }

        float CooldownLeftInTicks { get; }

        /// <summary>
        /// The order now, then after each change.
        /// </summary>
        IObservable<IStopInteractions> OnChangedAsObservable();
    }
}
