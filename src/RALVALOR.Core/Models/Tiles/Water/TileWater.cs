using System;
using RALVALOR.Core.Models.Water;
using UniRx;

namespace RALVALOR.Core.Models.Tiles.Water
{
    public class TileWater : ITileWater
    {
        private readonly Subject<Tuple<WaterLevel, WaterLevel>> _waterLevelChanged = new();

        public WaterLevel WaterLevel { get; private set; }

        public IObservable<Tuple<WaterLevel, WaterLevel>> OnWaterLevelChangedAsObservable()
        {
            return _waterLevelChanged.StartWith(Tuple.Create(WaterLevel, WaterLevel));
        }

        internal void Change(WaterLevel level)
        {
            WaterLevel from = WaterLevel;
            WaterLevel = level;
            _waterLevelChanged.OnNext(Tuple.Create(from, level));
        }
    }
}
