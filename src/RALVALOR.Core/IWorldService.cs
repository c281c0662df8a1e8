using System.Collections;

namespace RALVALOR.Core
{
    public interface IWorldService
    {
        /// <summary>
        /// Builds the map and places the starting tribe and buildings, step by step.
        /// </summary>
        IEnumerator StartMapAsync();

        /// <summary>
        /// Advances everything that changes with time by one tick (on the world's own thread).
        /// </summary>
        void DoTick();
    }
}
