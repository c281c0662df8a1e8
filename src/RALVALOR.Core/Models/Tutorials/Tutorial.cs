/*
 * Holds the active tutorial's definition and step index, and builds the current step from the
 * definition whenever either of them moves. NextStep and Show replace the step and push this
 * tutorial to subscribers. The constructor sets the same state without notifying anyone. Step
 * indices are not checked here, so callers keep them inside the definition's steps.
 */
using System;
using RALVALOR.Core.Models.Tutorials.Definitions;
using UniRx;

namespace RALVALOR.Core.Models.Tutorials
{
    /// <summary>
    /// The tutorial being played: it goes on step by step, and from one tutorial to the next.
    /// </summary>
    public class Tutorial : ITutorial
    {
        private readonly Subject<ITutorial> _changed = new();
        private ITutorialDefinition _definition;

        public Tutorial(ITutorialDefinition definition, int stepIndex)
        {
            _definition = definition;
            StepIndex = stepIndex;
            CurrentStep = new TutorialStep(definition.Steps[stepIndex]);
        }

        public int StepIndex { get; private set; }

        public TutorialStep CurrentStep { get; private set; }

        /// <summary>
        /// After Show with another definition, this compares against that definition's step count.
        /// </summary>
        public bool IsLastStep => StepIndex == _definition.Steps.Count - 1;

        public void NextStep()
        {
            Show(_definition, StepIndex + 1);
        }

        public void Show(ITutorialDefinition definition, int stepIndex)
        {
            _definition = definition;
            StepIndex = stepIndex;
            CurrentStep = new TutorialStep(definition.Steps[stepIndex]);
            _changed.OnNext(this);
        }

        /// <summary>
        /// StartWith hands each new subscriber the tutorial at once, then every later Show.
        /// </summary>
        public IObservable<ITutorial> OnChangedAsObservable() => _changed.StartWith(this);
    }
}
