using System;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Journeys.Events;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// The journeys of the buildings and the news of their status changes and events.
    /// </summary>
    public interface IJourneyService
    {
        /// <summary>
        /// The building's current journey: a new one in loadout once the previous one is concluded.
        /// </summary>
        IJourney GetJourney(IBuilding building);

        /// <summary>
        /// Every journey on its way takes its next step now.
        /// </summary>
        void ForceNextStep();

        /// <summary>
        /// The journey whose status changed, once for each change.
        /// </summary>
        IObservable<IJourney> OnJourneyStatusChangedAsObservable();

        /// <summary>
        /// Each event a journey triggers on its way.
        /// </summary>
        IObservable<IJourneyEvent> OnJourneyEventTriggeredAsObservable();
    }
}
