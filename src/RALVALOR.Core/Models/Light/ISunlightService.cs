using System;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// The sun over the day.
    /// </summary>
    public interface ISunlightService
    {
        TimeOfDay TimeOfDay { get; }

        /// <summary>
        /// How far the sun has come over the sky: 0 at the start of dawn, 1 at the end of dusk.
        /// </summary>
        float SunAngleY { get; }

        /// <summary>
        /// What changes the light of the sun on the tiles.
        /// </summary>
        IModifications LightIntensityModifications { get; }

        TimeOfDay GetTimeOfDay(int hour);

        /// <summary>
        /// The time of day at once on subscription, then at each change.
        /// </summary>
        IObservable<TimeOfDay> OnTimeOfDayChangedAsObservable();
    }
}
