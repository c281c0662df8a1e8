using System;
using RALVALOR.Core.Models.Water;
using UniRx;

namespace RALVALOR.Core.Models.Tiles.Water
{
    public class TileWater : ITileWater
    {
        private readonly Subject<Tuple<WaterLevel, WaterLevel>> _waterLevelChanged = new();

        public WaterLevel WaterLevel { get; private set; }

        /// <summary>
        /// The changes (from, to), starting with the level now as a change from dry land, so that a new observer
        /// sees a tile that is already under water (as after a Continue) come under water.
        /// </summary>
        public IObservable<Tuple<WaterLevel, WaterLevel>> OnWaterLevelChangedAsObservable()
        {
            return _waterLevelChanged.StartWith(Tuple.Create(WaterLevel.None, WaterLevel));
        }

        internal void Change(WaterLevel level)
        {
            WaterLevel from = WaterLevel;
            WaterLevel = level;
            _waterLevelChanged.OnNext(Tuple.Create(from, level));
        }
    }
}
