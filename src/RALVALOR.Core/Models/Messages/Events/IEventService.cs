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
    }
}
