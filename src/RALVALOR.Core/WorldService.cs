using System;
using System.Collections;
using System.Collections.Generic;
using RALVALOR.Core.Time;

namespace RALVALOR.Core
{
    /// <summary>
    /// The world of the run: its start, and its ticks, which it hands to each service that changes with time, in
    /// the order they are bound.
    /// </summary>
    public class WorldService : IWorldService
    {
        private readonly ITickService _tickService;
        private readonly List<ITimeDependent> _timeDependents;

        public WorldService(ITickService tickService, List<ITimeDependent> timeDependents)
        {
            _tickService = tickService;
            _timeDependents = timeDependents;
        }

        public IEnumerator StartMapAsync()
        {
            throw new NotImplementedException("waits for: the map of IMap (issue 10), the starting tribe (issue 11) and buildings (issue 12)");
        }

        public void DoTick()
        {
            foreach (ITimeDependent timeDependent in _timeDependents)
            {
                timeDependent.DoTick(_tickService.Tick);
            }
        }
    }
}
