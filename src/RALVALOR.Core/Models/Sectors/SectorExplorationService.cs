/*
 * Uncovers the tiles of a map quadrant, either all at once or ring by ring outward from the map
 * origin, and reports each uncovering through an observable. Both public explore paths feed one
 * private step. That step skips tiles that are already explored, hands the rest to the tile
 * exploration service with the uncover animation, and then publishes the sector centers.
 * GetExplorationRate reads the tile service's tiles to give the explored share of a quadrant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Maps.Shapes;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using UniRx;

namespace RALVALOR.Core.Models.Sectors
{
    public class SectorExplorationService : ISectorExplorationService
    {
        /// <summary>
        /// Explore pushes one result here per call, whether or not any tile was uncovered.
        /// </summary>
        private readonly Subject<SectorExplorationResult> _sectorExplored = new();
        private readonly ITileService _tileService;
        private readonly ITileExplorationService _tileExplorationService;
        private readonly IMapShapeService _mapShapeService;

        public SectorExplorationService(ITileService tileService, ITileExplorationService tileExplorationService, IMapShapeService mapShapeService)
        {
            _tileService = tileService;
            _tileExplorationService = tileExplorationService;
            _mapShapeService = mapShapeService;
        }

        public IObservable<SectorExplorationResult> OnSectorExploredAsObservable()
        {
            return _sectorExplored;
        }

        public float GetExplorationRate(QuadrantId quadrantId)
        {
            List<ITile> tiles = _tileService.Tiles.Where(tile => tile.QuadrantId == quadrantId).ToList();
            // Explored tiles divided by all tiles of the quadrant; 3 explored of 4 gives 0.75, and
            // a quadrant with no tiles gives 0 instead of dividing by zero.
            return tiles.Count == 0 ? 0f : (float)tiles.Count(tile => tile.IsExplored) / tiles.Count;
        }

        public void ExploreAll(QuadrantId quadrantId)
        {
            IShape quadrant = _mapShapeService.Shape.GetQuadrant(quadrantId);
            // The whole quadrant counts as one sector, so its center is the only center reported.
            Explore(quadrant.Positions, new[] { quadrant.Center });
        }

        public void Explore(QuadrantId quadrantId, int sectors)
        {
            // Positions at the same distance from the map origin form one ring, and the nearest
            // rings come first; rings at distances 2, 3 and 4 with sectors 2 keep the 2 and 3
            // rings, while sectors 0 or less keeps none and still publishes an empty result.
            List<IShape> explored = _mapShapeService.Shape.GetQuadrant(quadrantId).Positions
                .GroupBy(position => position.DistanceTo(Position.Origin))
                .OrderBy(sector => sector.Key)
                .Take(sectors)
                .Select(sector => (IShape)new Shape(sector))
                .ToList();
            Explore(explored.SelectMany(sector => sector.Positions), explored.Select(sector => sector.Center).ToList());
        }

        private void Explore(IEnumerable<Position> positions, IReadOnlyList<Position> sectorCenters)
        {
            // Only tiles not yet explored are passed on, so already uncovered tiles are not
            // animated again.
            List<Position> hidden = positions.Where(position => !_tileService.Get(position).IsExplored).ToList();
            _tileExplorationService.SetStatus(hidden, TileExplorationStatus.Explored, animateUncover: true);
            _sectorExplored.OnNext(new SectorExplorationResult(sectorCenters, true));
        }
    }
}
