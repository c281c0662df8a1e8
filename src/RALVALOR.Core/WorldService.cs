using System;
using System.Collections;
using RALVALOR.Core.Models.Tutorials;

namespace RALVALOR.Core
{
    /// <summary>
    /// The world of the run: its start, and its ticks, which it hands to each service that changes with time.
    /// </summary>
    public class WorldService : IWorldService
    {
        private readonly TutorialsService _tutorialsService;

        public WorldService(TutorialsService tutorialsService)
        {
            _tutorialsService = tutorialsService;
        }

        public IEnumerator StartMapAsync()
        {
            throw new NotImplementedException("waits for: the map of IMap (issue 10), the starting tribe (issue 11) and buildings (issue 12)");
        }

        public void DoTick()
        {
            _tutorialsService.DoTick();
        }
    }
}
