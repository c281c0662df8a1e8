/*
 * Turns the tutorial service's active tutorial and its current step into a highlight flag for a
 * button or a building type.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Tutorials;
using UniRx;

namespace RALVALOR.Core.UI
{
    /// <summary>
    /// Highlights what the current tutorial step points out: its buttons, and the buildings it still asks for.
    /// </summary>
    public class UIHighlightService : IUIHighlightService
    {
        private readonly ITutorialsService _tutorialsService;

        public UIHighlightService(ITutorialsService tutorialsService)
        {
            _tutorialsService = tutorialsService;
        }

        public IObservable<bool> GetUIElementState(UIElementId uiElementId) =>
            OnCurrentStepChangedAsObservable(step => step.HighlightedUIElements.Contains(uiElementId));

        /// <summary>
        /// A building type stays highlighted only while one of the step's conditions for that type
        /// is unfulfilled.
        /// </summary>
        public IObservable<bool> GetBuildingHighlightState(BuildingType type) =>
            OnCurrentStepChangedAsObservable(step => step.BuildingConditions.Any(condition => condition.Type == type && !condition.IsFulfilled));

        /// <summary>
        /// Each Switch keeps only the newest inner stream: a new active tutorial drops the old
        /// tutorial's stream, and a tutorial change drops the old step's stream, so the predicate
        /// reads the current step. No active tutorial yields false, and DistinctUntilChanged emits
        /// only when the flag flips.
        /// </summary>
        private IObservable<bool> OnCurrentStepChangedAsObservable(Func<TutorialStep, bool> highlights) =>
            _tutorialsService.OnActiveTutorialChangedAsObservable()
                .Select(tutorial => tutorial == null
                    ? Observable.Return(false)
                    : tutorial.OnChangedAsObservable()
                        .Select(changed => changed.CurrentStep.OnChangedAsObservable())
                        .Switch()
                        .Select(highlights))
                .Switch()
                .DistinctUntilChanged();
    }
}
