using System;
using RALVALOR.Core.Models.Water;

namespace RALVALOR.Core.Models.Tiles.Water
{
    /// <summary>
    /// The water standing on a tile.
    /// </summary>
    public interface ITileWater
    {
        /// <summary>
        /// The current level, the same one the observable below gives first.
        /// </summary>
        WaterLevel WaterLevel { get; }

        /// <summary>
        /// The level before and after each change; at once on subscription the current level (as both).
        /// </summary>
        IObservable<Tuple<WaterLevel, WaterLevel>> OnWaterLevelChangedAsObservable();
    }
}
