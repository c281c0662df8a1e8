/*
 * On each tick during a storm it rolls a 10% chance; on success it picks a random explored tile
 * and publishes its position as a lightning strike. Strike can also be called directly, and then
 * it publishes without any weather or tile check.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Randomness;
using UniRx;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core.Models.FX
{
    /// <summary>
    /// During a storm lightning strikes now and then, at a random explored tile.
    /// </summary>
    public class LightningService : ILightningService, ITimeDependent
    {
        /// <summary>
        /// Rolled once per tick, so on average there is one strike every ten storm ticks.
        /// </summary>
        private const float StrikeChancePerTick = 0.1f;

        /// <summary>
        /// A plain Subject, so late subscribers miss earlier strikes.
        /// </summary>
        private readonly Subject<Position> _lightningChanged = new();
        private readonly IWeatherService _weatherService;
        private readonly ITileService _tileService;

        public LightningService(IWeatherService weatherService, ITileService tileService)
        {
            _weatherService = weatherService;
            _tileService = tileService;
        }

        public IObservable<Position> OnLightningChangedAsObservable()
        {
            return _lightningChanged;
        }

        public void Strike(Position position)
        {
            _lightningChanged.OnNext(position);
        }

        public void DoTick(Tick tick)
        {
            if (_weatherService.Current == WeatherType.Storm && Random.Range(0f, 1f) < StrikeChancePerTick)
            {
                // Only explored tiles are candidates for the strike.
                foreach (ITile tile in _tileService.Tiles.Where(tile => tile.IsExplored).TakeRandom(1))
                {
                    Strike(tile.Position);
                }
            }
        }
    }
}
