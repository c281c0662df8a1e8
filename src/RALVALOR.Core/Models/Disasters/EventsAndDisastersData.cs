using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Locust.Hives;

namespace RALVALOR.Core.Models.Disasters
{
    /// <summary>
    /// The save game's part of the events and disasters: the events that triggered, those of them still open (no option
    /// chosen yet) and the locust hives there are (the current disaster and its stage follow from the round).
    /// </summary>
    [Serializable]
    public class EventsAndDisastersData
    {
        public List<string> triggeredEvents = new();
        public List<string> openEvents = new();
        public List<LocustHiveData> locustHives = new();
    }
}
