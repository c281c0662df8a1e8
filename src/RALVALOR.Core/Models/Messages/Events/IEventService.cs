using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Messages.Events
{
    public interface IEventService
    {
        /// <summary>
        /// One event for each enabled event definition.
        /// </summary>
        IReadOnlyList<IEvent> Events { get; }

        IObservable<IEvent> OnTriggeredAsObservable();

        /// <summary>
        /// Triggers the event now, whether its day has come and its conditions hold or not.
        /// </summary>
        void ShowEvent(EventId id);

        /// <summary>
        /// Triggers the events whose day has come and whose conditions hold, and on the days the balancing gives,
        /// one weighted event drawn by weight.
        /// </summary>
        void StartDay(int day);
    }
}
