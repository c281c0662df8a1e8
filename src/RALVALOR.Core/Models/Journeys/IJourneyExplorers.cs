using System;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// The members sent on a journey and how they feel.
    /// </summary>
    public interface IJourneyExplorers
    {
        /// <summary>
        /// The members assigned to the journey's building as explorers.
        /// </summary>
        IRegistration<Agent> Registration { get; }

        /// <summary>
        /// The explorers' average fear; none without explorers.
        /// </summary>
        float? Fear { get; }

        /// <summary>
        /// The explorers' average discontent; none without explorers.
        /// </summary>
        float? Discontent { get; }

        /// <summary>
        /// What is added to the explorers' fear, listed next to the Fear average.
        /// </summary>
        IModifications FearModifications { get; }

        /// <summary>
        /// What is added to the explorers' discontent, listed next to the Discontent average.
        /// </summary>
        IModifications DiscontentModifications { get; }

        /// <summary>
        /// The explorers' average value of the need; none without explorers.
        /// </summary>
        float? GetNeed(NeedType needType);

        /// <summary>
        /// Now, then on each change.
        /// </summary>
        IObservable<IJourneyExplorers> OnChangedAsObservable();
    }
}
