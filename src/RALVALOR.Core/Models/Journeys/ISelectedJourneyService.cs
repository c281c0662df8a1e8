using System;

namespace RALVALOR.Core.Models.Journeys
{
    public interface ISelectedJourneyService
    {
        /// <summary>
        /// Selects the journey and opens its window.
        /// </summary>
        void Select(IJourney journey);

        /// <summary>
        /// Each journey passed to Select, after it is selected.
        /// </summary>
        IObservable<IJourney> OnJourneySelectedAsObservable();
    }
}
