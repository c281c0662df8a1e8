using System;
using RALVALOR.Core.Models.Water;
using UniRx;

namespace RALVALOR.Core.Models.Tiles.Water
{
    public class TileWater : ITileWater
    {
        private readonly Subject<(WaterLevel From, WaterLevel To)> _waterLevelChanged = new();

        public WaterLevel WaterLevel { get; private set; }

        public IObservable<(WaterLevel From, WaterLevel To)> OnWaterLevelChangedAsObservable()
        {
            return _waterLevelChanged.StartWith((WaterLevel, WaterLevel));
        }

        internal void Change(WaterLevel level)
        {
            WaterLevel from = WaterLevel;
            WaterLevel = level;
            _waterLevelChanged.OnNext((from, level));
        }
    }
}
