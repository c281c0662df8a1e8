using System;

namespace RALVALOR.Core.Balancings.Messages.Events
{
    [Serializable]
    public class EventsBalancing : IEventsBalancing
    {
    }
}
