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
        /// Each tile not at the highest level rises one level, with the given chance from 0 to 1.
        /// </summary>
        void RaiseWaterLevels(float chance);

        /// <summary>
        /// Each tile in water sinks one level.
        /// </summary>
        void LowerWaterLevels();

        IObservable<WaterLevelChangeMode> OnWaterLevelChangedAsObservable();

        IObservable<Unit> OnWaterClusterChangedAsObservable();
    }
}
