/*
 * Binds an option definition to one journey: costs become cost results against the journey's
 * inventory, and availability needs the injected conditions plus every cost being payable. Choose
 * pays the costs, then draws one outcome by weight and returns it with new effect results.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Journeys.Events.Options.Conditions;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes;
using RALVALOR.Core.Util.Randomness;

namespace RALVALOR.Core.Models.Journeys.Events.Options
{
    public class JourneyEventOption : IJourneyEventOption
    {
        private readonly Journey _journey;
        private readonly IJourneyEventOptionConditions _conditions;

        public JourneyEventOption(IJourneyEventOptionDefinition definition, Journey journey, IJourneyEventOptionConditions conditions)
        {
            Definition = definition;
            _journey = journey;
            _conditions = conditions;
            // The cost results are built once, when the option is created, not on each
            // availability check.
            Costs = definition.Costs.Select(cost => cost.CreateResult(journey.Inventory)).ToList();
        }

        public IJourneyEventOptionDefinition Definition { get; }

        public IReadOnlyList<IJourneyEventOptionCostResult> Costs { get; }

        public bool IsAvailable => _conditions.IsMet(Definition, _journey) && Costs.All(cost => cost.CanBePaidFrom(_journey.Inventory));

        public bool IsBlue => Definition.Condition == JourneyEventOptionCondition.JourneyItem;

        public IList<(float Probability, IList<IJourneyEventEffectResult> Effects)> GetEffectsWithProbability(IJourneyEvent @event)
        {
            // Weights become shares of their sum: weights 1 and 3 give 0.25 and 0.75.
            float total = Definition.Outcomes.Sum(outcome => outcome.Probability);
            return Definition.Outcomes
                .Select(outcome => (outcome.Probability / total, (IList<IJourneyEventEffectResult>)outcome.CreateEffectResults().ToList()))
                .ToList();
        }

        /// <summary>
        /// Pays the costs and draws one of the outcomes by its probability.
        /// </summary>
        public JourneyEventOutcome Choose()
        {
            // Costs are paid before the draw and without checking IsAvailable;
            // Journey.ChooseEventOption checks it first.
            foreach (var cost in Costs)
            {
                cost.Pay(_journey.Inventory);
            }

            float draw = Random.Range(0f, Definition.Outcomes.Sum(outcome => outcome.Probability));
            // Each weight is subtracted from the draw until it is zero or less. With weights 1 and
            // 3, a draw of 2.5 goes to 1.5, then -1.5, and takes the second outcome; a draw that
            // stays above zero past every outcome takes the last one.
            var drawn = Definition.Outcomes.SkipWhile(outcome => (draw -= outcome.Probability) > 0f).FirstOrDefault()
                        ?? Definition.Outcomes.Last();
            return new JourneyEventOutcome(drawn, drawn.CreateEffectResults());
        }
    }
}
