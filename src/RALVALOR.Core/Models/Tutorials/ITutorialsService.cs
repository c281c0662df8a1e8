using System;

namespace RALVALOR.Core.Models.Tutorials
{
    public interface ITutorialsService
    {
        /// <summary>
        /// The tutorial being played (null when there is none).
        /// </summary>
        ITutorial ActiveTutorial { get; }

        IObservable<ITutorial> OnActiveTutorialChangedAsObservable();

        /// <summary>
        /// Goes on to the next step once the current one's conditions are fulfilled; after the last step, to the
        /// next tutorial.
        /// </summary>
        void Continue();

        /// <summary>
        /// Ends the tutorials.
        /// </summary>
        void Finish();
    }
}
