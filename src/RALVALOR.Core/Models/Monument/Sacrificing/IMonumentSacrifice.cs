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

        /// <summary>
        /// Whether the member is being led to the altar.
        /// </summary>
        bool IsLeading(Agent agent);

        /// <summary>
        /// The member is led to the altar, to be sacrificed there.
        /// </summary>
        void Lead(Agent victim);

        /// <summary>
        /// At the altar the victim steps onto the bridge over the pit (the sacrifice starts); the next time it is
        /// sacrificed: it dies.
        /// </summary>
        void Offer();

        IObservable<Unit> OnSacrificeStartedAsObservable();

        IObservable<Agent> OnVictimSacrificedAsObservable();
    }
}
