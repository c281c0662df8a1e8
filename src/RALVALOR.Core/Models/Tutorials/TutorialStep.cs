/*
 * Wraps a step definition with live building conditions, and each TutorialStep builds its own.
 * AllConditionsFulfilled needs every condition; with no conditions it is true, so such a step can
 * be left at once. OnChangedAsObservable merges the conditions' change streams and drops the first
 * value of each, so subscribers get the step once on subscribing, then once per condition change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Tutorials.Conditions;
using RALVALOR.Core.Models.Tutorials.Definitions;
using RALVALOR.Core.UI;
using UniRx;

namespace RALVALOR.Core.Models.Tutorials
{
    public class TutorialStep
    {
        private readonly TutorialStepDefinition _definition;

        public TutorialStep(TutorialStepDefinition definition)
        {
            _definition = definition;
            // ToList builds the conditions once; a lazy Select would create fresh condition
            // objects on every read and lose the counts set on them.
            BuildingConditions = definition.BuildingConditions.Select(condition => new TutorialStepBuildingCondition(condition)).ToList();
        }

        public TutorialStepId Id => _definition.Id;

        public IReadOnlyList<TutorialStepBuildingCondition> BuildingConditions { get; }

        public IEnumerable<ITutorialStepCondition> Conditions => BuildingConditions;

        public bool AllConditionsFulfilled => Conditions.All(condition => condition.IsFulfilled);

        public IReadOnlyList<UIElementId> HighlightedUIElements => _definition.HighlightedUIElements;

        /// <summary>
        /// The step, now and whenever one of its conditions changes.
        /// </summary>
        public IObservable<TutorialStep> OnChangedAsObservable() =>
            BuildingConditions.Select(condition => condition.OnChangedAsObservable().Skip(1)).Merge().Select(_ => this).StartWith(this);
    }
}
