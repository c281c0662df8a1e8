using System;
using RALVALOR.Core.Models.Agents;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Sacrificing
{
    /// <summary>
    /// A member led to the altar and sacrificed.
    /// </summary>
    public interface IMonumentSacrifice
    {
        /// <summary>
        /// The member of the last sacrifice.
        /// </summary>
        Agent Victim { get; }

        IObservable<Unit> OnSacrificeStartedAsObservable();

        IObservable<Agent> OnVictimSacrificedAsObservable();
    }
}
