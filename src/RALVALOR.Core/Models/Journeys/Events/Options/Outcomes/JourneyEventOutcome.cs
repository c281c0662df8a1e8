using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes
{
    /// <summary>
    /// The outcome an option came to, with what its effects did.
    /// </summary>
    public class JourneyEventOutcome
    {
        public JourneyEventOutcome(IJourneyEventOutcomeDefinition definition, IEnumerable<IJourneyEventEffectResult> effectResults)
        {
            Definition = definition;
            EffectResults = effectResults.ToList();
        }

        public IJourneyEventOutcomeDefinition Definition { get; }

        public IReadOnlyList<IJourneyEventEffectResult> EffectResults { get; }
    }
}
