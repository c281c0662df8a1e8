using System.Collections.Generic;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs;

namespace RALVALOR.Core.Models.Journeys.Events.Options
{
    public interface IJourneyEventOption
    {
        IJourneyEventOptionDefinition Definition { get; }

        /// <summary>
        /// What choosing the option costs.
        /// </summary>
        IReadOnlyList<IJourneyEventOptionCostResult> Costs { get; }

        /// <summary>
        /// Whether its condition is met and its costs can be paid.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Whether it is a special option that a journey item opens; it is only offered when available.
        /// </summary>
        bool IsBlue { get; }

        /// <summary>
        /// Each possible outcome with its probability and its effects.
        /// </summary>
        IList<(float Probability, IList<IJourneyEventEffectResult> Effects)> GetEffectsWithProbability(IJourneyEvent @event);
    }
}
