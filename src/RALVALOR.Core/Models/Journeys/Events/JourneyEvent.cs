/*
 * Tracks the two choices made on one journey event, first the option with its outcome and then
 * whether to continue or return, and emits itself after each. Status, StatsChanges and the effect
 * results are derived from these choices rather than stored. ToData saves the choices by id, and
 * Restore rebuilds them from those ids against this event's options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Models.Journeys.Events.Options;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes;
using UniRx;

namespace RALVALOR.Core.Models.Journeys.Events
{
    /// <summary>
    /// An event that happened on a journey: the player picks an option, sees its outcome, then lets the journey go on.
    /// </summary>
    public class JourneyEvent : IJourneyEvent
    {
        private readonly IJourneyEventDefinition _definition;
        private readonly Subject<IJourneyEvent> _changed = new();

        public JourneyEvent(IJourneyEventDefinition definition, object context, IReadOnlyList<IJourneyEventOption> options)
        {
            _definition = definition;
            Context = context;
            Options = options;
        }

        public JourneyEventId Id => _definition.Id;

        public object Context { get; }

        public BackgroundId Background => _definition.Background;

        public IReadOnlyList<IJourneyEventOption> Options { get; }

        /// <summary>
        /// With no option chosen, the status is ChoosingOption. After a choice, NotChosenYet (the
        /// enum default) means ChoosingContinueOrReturn, and any other value means Passed.
        /// </summary>
        public JourneyEventStatus Status => !WasChosen
            ? JourneyEventStatus.ChoosingOption
            : ContinueOrReturnStatus == JourneyEventContinueOrReturnStatus.NotChosenYet
                ? JourneyEventStatus.ChoosingContinueOrReturn
                : JourneyEventStatus.Passed;

        public bool WasChosen => ChosenOption != null;

        public IJourneyEventOption ChosenOption { get; private set; }

        public JourneyEventOutcome Outcome { get; private set; }

        public IReadOnlyList<IJourneyEventEffectResult> ChosenOptionOutcomeEffectResults =>
            Outcome?.EffectResults ?? Array.Empty<IJourneyEventEffectResult>();

        /// <summary>
        /// Sums the chosen option's cost changes, then the outcome's effect changes, starting from
        /// None.
        /// </summary>
        public JourneyStatsChanges StatsChanges => !WasChosen
            ? JourneyStatsChanges.None
            : ChosenOption.Costs.Select(cost => cost.StatsChanges)
                .Concat(ChosenOptionOutcomeEffectResults.Select(effect => effect.StatsChanges))
                .Aggregate(JourneyStatsChanges.None, (sum, changes) => sum.Plus(changes));

        public JourneyEventContinueOrReturnStatus ContinueOrReturnStatus { get; private set; }

        /// <summary>
        /// Only records the choice and notifies; it pays no cost and applies no effect.
        /// </summary>
        public void Choose(IJourneyEventOption option, JourneyEventOutcome outcome)
        {
            ChosenOption = option;
            Outcome = outcome;
            _changed.OnNext(this);
        }

        public void ChooseContinueOrReturn(JourneyEventContinueOrReturnStatus status)
        {
            ContinueOrReturnStatus = status;
            _changed.OnNext(this);
        }

        public JourneysData.EventData ToData()
        {
            // An unchosen option or outcome saves as an empty string.
            return new JourneysData.EventData
            {
                id = Id.Value,
                chosenOption = ChosenOption?.Definition.Id ?? string.Empty,
                outcome = Outcome?.Definition.Id ?? string.Empty,
                continueOrReturn = ContinueOrReturnStatus
            };
        }

        /// <summary>
        /// Takes over the choices of a saved event; its costs and effects were applied before.
        /// </summary>
        public void Restore(JourneysData.EventData data)
        {
            // Matched by option id; with no match the event stays unchosen. The outcome is looked
            // up with First, so a saved outcome id that the option lacks throws.
            var option = Options.FirstOrDefault(candidate => candidate.Definition.Id == data.chosenOption);
            if (option != null)
            {
                var outcome = option.Definition.Outcomes.First(candidate => candidate.Id == data.outcome);
                // Effect results are created anew from the outcome definition, and Choose also
                // notifies subscribers.
                Choose(option, new JourneyEventOutcome(outcome, outcome.CreateEffectResults()));
            }

            // Set directly, without a change notification of its own.
            ContinueOrReturnStatus = data.continueOrReturn;
        }

        public IObservable<IJourneyEvent> OnChangedAsObservable()
        {
            // Subscribers get the event at once, then again after each choice.
            return _changed.StartWith(this);
        }
    }
}
