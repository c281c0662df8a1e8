/*
 * Tracks a building count, set from outside, against the count its definition requires.
 */
using System;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Tutorials.Definitions;
using UniRx;

namespace RALVALOR.Core.Models.Tutorials.Conditions
{
    /// <summary>
    /// Fulfilled once the tribe has as many buildings of the type as the step requires.
    /// </summary>
    public class TutorialStepBuildingCondition : ITutorialStepCondition
    {
        private readonly TutorialStepBuildingConditionDefinition _definition;
        /// <summary>
        /// Reactive so that setting ActualCount notifies subscribers. Setting the same value again
        /// emits nothing.
        /// </summary>
        private readonly ReactiveProperty<int> _actualCount = new(0);

        public TutorialStepBuildingCondition(TutorialStepBuildingConditionDefinition definition)
        {
            _definition = definition;
        }

        public BuildingType Type => _definition.Type;

        public int RequiredCount => _definition.RequiredCount;

        public int ActualCount
        {
            get => _actualCount.Value;
            set => _actualCount.Value = value;
        }

        public bool IsFulfilled => ActualCount >= RequiredCount;

        /// <summary>
        /// Emits the condition once on subscription with the current count, then after each change,
        /// so that subscribers can re-check IsFulfilled.
        /// </summary>
        public IObservable<TutorialStepBuildingCondition> OnChangedAsObservable() => _actualCount.Select(_ => this);
    }
}
