using System;

namespace RALVALOR.Core.Models.Tutorials
{
    public interface ITutorial
    {
        TutorialStep CurrentStep { get; }

        bool IsLastStep { get; }

        /// <summary>
        /// The tutorial, now and whenever it goes on to its next step.
        /// </summary>
        IObservable<ITutorial> OnChangedAsObservable();
    }
}
