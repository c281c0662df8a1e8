using System;
using RALVALOR.Core.Models.Tutorials.Definitions;
using UniRx;

namespace RALVALOR.Core.Models.Tutorials
{
    public class Tutorial : ITutorial
    {
        private readonly ITutorialDefinition _definition;
        private readonly Subject<ITutorial> _changed = new();

        public Tutorial(ITutorialDefinition definition, int stepIndex)
        {
            _definition = definition;
            StepIndex = stepIndex;
            CurrentStep = new TutorialStep(definition.Steps[stepIndex]);
        }

        public int StepIndex { get; private set; }

        public TutorialStep CurrentStep { get; private set; }

        public bool IsLastStep => StepIndex == _definition.Steps.Count - 1;

        public void NextStep()
        {
            StepIndex++;
            CurrentStep = new TutorialStep(_definition.Steps[StepIndex]);
            _changed.OnNext(this);
        }

        public IObservable<ITutorial> OnChangedAsObservable() => _changed.StartWith(this);
    }
}
