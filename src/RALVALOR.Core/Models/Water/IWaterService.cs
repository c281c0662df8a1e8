using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Tiles;
using UniRx;

namespace RALVALOR.Core.Models.Water
{
    /// <summary>
    /// The water on the map: tiles flood and dry up.
    /// </summary>
    public interface IWaterService
    {
        /// <summary>
        /// The touching tiles that stand in water.
        /// </summary>
        IReadOnlyList<TileCluster> WaterClusters { get; }

        /// <summary>
        /// Each tile below the highest level rises one level, with the given chance from 0 to 1.
        /// </summary>
        void RaiseWaterLevels(float chance, WaterLevel highest = WaterLevel.High);

        /// <summary>
        /// Each tile above the lowest level sinks one level.
        /// </summary>
        void LowerWaterLevels(WaterLevel lowest = WaterLevel.None);

        /// <summary>
        /// How the levels changed, once for each raise or lower.
        /// </summary>
        IObservable<WaterLevelChangeMode> OnWaterLevelChangedAsObservable();

        /// <summary>
        /// Fires when WaterClusters changes, so read the list again then.
        /// </summary>
        IObservable<Unit> OnWaterClusterChangedAsObservable();
    }
}
