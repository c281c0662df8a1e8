using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.FX
{
    /// <summary>
    /// The shadow is the dark: while the sun gives no light, its fog covers the explored tiles no light falls on, and
    /// its tentacles reach out of it on its tiles at the edge of the light; in daylight it lifts.
    /// </summary>
    public class ShadowFogService : IShadowFogService, ITimeDependent
    {
        private readonly Subject<ISet<Position>> _shadowFogChanged = new();
        private readonly ITileService _tileService;
        private readonly ISunlightService _sunlightService;
        private readonly IShadowTentacleService _shadowTentacleService;
        private ISet<Position> _covered = new HashSet<Position>();

        public ShadowFogService(ITileService tileService, ISunlightService sunlightService, IShadowTentacleService shadowTentacleService)
        {
            _tileService = tileService;
            _sunlightService = sunlightService;
            _shadowTentacleService = shadowTentacleService;
        }

        public IObservable<ISet<Position>> OnShadowFogChangedAsObservable()
        {
            return _shadowFogChanged;
        }

        public void Cover(IEnumerable<Position> positions)
        {
            var covered = new HashSet<Position>(positions);
            if (!covered.SetEquals(_covered))
            {
                _covered = covered;
                _shadowFogChanged.OnNext(covered);
            }
        }

        public void DoTick(Tick tick)
        {
            bool dark = !_sunlightService.TimeOfDay.HasLightIntensity();
            ITile[] covered = _tileService.Tiles.Where(tile => dark && tile.IsExplored && tile.Lightable.LightIntensity == 0).ToArray();
            Cover(covered.Select(tile => tile.Position));
            _shadowTentacleService.Reach(covered
                .Where(tile => tile.NeighbouringTilesExclusive.Any(neighbour => neighbour.Lightable.LightIntensity > 0))
                .Select(tile => tile.Position));
        }
    }
}
