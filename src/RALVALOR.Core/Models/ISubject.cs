using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Pathfinding;

namespace RALVALOR.Core.Models
{
    /// <summary>
    /// Someone who moves over the map following a behaviour tree (an agent, an animal, a caravan).
    /// </summary>
    public interface ISubject
    {
        Movement? CurrentMovement { get; }

        /// <summary>
        /// The current position, then each new one.
        /// </summary>
        IObservable<Position> OnCurrentPositionChangedAsObservable();

        /// <summary>
        /// The current step of the behaviour, then each new one.
        /// </summary>
        IObservable<BehaviourStep> OnCurrentBehaviourStepChangedAsObservable();
    }
}
