/*
 * Builds one quadrant for each distinct quadrant id among the map's tiles, with the home unlocked
 * and every other id locked but visible. It serves the quadrants by id or as a list ordered by id.
 * Each newly explored tile is forwarded to its quadrant, so that the quadrant's exploration-based
 * values are announced again. Saving and loading store each quadrant's status and caravan flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.ResourceClusters;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Sectors;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Persistence;
using UniRx;

namespace RALVALOR.Core.Models.Quadrants
{
    /// <summary>
    /// The quadrants of the map: the home is unlocked from the start, the others are locked but visible.
    /// </summary>
    public class QuadrantService : IQuadrantService, IPersistentService
    {
        private readonly Dictionary<QuadrantId, Quadrant> _quadrants;

        public QuadrantService(IMap map, QuadrantsBalancing balancing, ITileService tileService, ITileExplorationService tileExplorationService,
            ISectorExplorationService sectorExplorationService, IResourceClusterService resourceClusterService,
            IResourceAccountService resourceAccountService)
        {
            // OrderBy sorts by enum value, which fixes the order of Quadrants and puts Center
            // first when the map has it.
            _quadrants = map.Tiles
                .Select(tile => tile.QuadrantId)
                .Distinct()
                .OrderBy(id => id)
                .ToDictionary(id => id, id => new Quadrant(id, id.IsOutpostQuadrant() ? QuadrantStatus.LockedButVisible : QuadrantStatus.Unlocked,
                    balancing, sectorExplorationService, resourceClusterService, resourceAccountService));
            Quadrants = _quadrants.Values.ToList<IQuadrant>();

            // Maps the explored position to its tile's quadrant; the dictionary lookup throws if
            // that id was not found among the map's tiles.
            tileExplorationService.OnPositionExploredAsObservable()
                .Subscribe(result => _quadrants[tileService.Get(result.Position).QuadrantId].NotifyChanged());
        }

        public IReadOnlyList<IQuadrant> Quadrants { get; }

        public IEnumerable<IQuadrant> UnlockedQuadrants => Quadrants.Where(quadrant => quadrant.Status == QuadrantStatus.Unlocked);

        public IQuadrant GetQuadrant(QuadrantId quadrantId)
        {
            return _quadrants[quadrantId];
        }

        public IObservable<IQuadrant> OnAnyQuadrantChangedAsObservable()
        {
            // Each merged stream starts with its quadrant, so a subscriber first receives every
            // quadrant once, then each later change.
            return Quadrants.Select(quadrant => quadrant.OnChangedAsObservable()).Merge();
        }

        public void WriteTo(GameData gameData)
        {
            gameData.map.quadrants = _quadrants.Values.Select(quadrant => quadrant.ToData()).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            // Only quadrants listed in the save are restored; a saved id that is not on the map
            // throws KeyNotFoundException.
            gameData.map.quadrants.ForEach(data => _quadrants[data.id].Restore(data));
        }
    }
}
