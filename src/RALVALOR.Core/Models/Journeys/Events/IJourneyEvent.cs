using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Models.Journeys.Events.Options;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes;

namespace RALVALOR.Core.Models.Journeys.Events
{
    public interface IJourneyEvent
    {
        JourneyEventId Id { get; }

        /// <summary>
        /// The values the event's texts refer to.
        /// </summary>
        object Context { get; }

        BackgroundId Background { get; }

        IReadOnlyList<IJourneyEventOption> Options { get; }

        bool WasChosen { get; }

        IJourneyEventOption ChosenOption { get; }

        JourneyEventOutcome Outcome { get; }

        IReadOnlyList<IJourneyEventEffectResult> ChosenOptionOutcomeEffectResults { get; }

        /// <summary>
        /// What the chosen option's costs and outcome changed; none before the choice.
        /// </summary>
        JourneyStatsChanges StatsChanges { get; }

        JourneyEventContinueOrReturnStatus ContinueOrReturnStatus { get; }

        /// <summary>
        /// Now, then on each change.
        /// </summary>
        IObservable<IJourneyEvent> OnChangedAsObservable();
    }
}
