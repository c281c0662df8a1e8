using System;

namespace RALVALOR.Core.Models.Philosophies
{
    /// <summary>
    /// Two opposed philosophies of a quadrant; the tribe leans to one of them.
    /// </summary>
    public interface IPhilosophyAxis
    {
        IPhilosophy Upper { get; }

        IPhilosophy Lower { get; }

        /// <summary>
        /// The side with the higher sentiment (the upper one on a tie), now and on each change.
        /// </summary>
        IObservable<IPhilosophy> ToActivePhilosophyAsObservable();
    }
}
