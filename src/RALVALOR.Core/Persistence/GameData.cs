using System;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Time;

namespace RALVALOR.Core.Persistence
{
    /// <summary>
    /// The state of a run as the save game holds it; each <see cref="IPersistentService"/> writes and reads its part.
    /// The clock is at the top, where the debug window reads the day of the last save.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public Tick tick;
        public RunData run = new();
        public MapData map = new();
        public EventsAndDisastersData eventsAndDisasters = new();
        public TribeData tribe = new();
        public JourneysData journeys = new();
        public BuildingsData buildings = new();
    }
}
