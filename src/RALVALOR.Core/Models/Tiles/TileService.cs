/*
 * Builds one tile object for each map tile, either fresh or from saved game data, and keeps the
 * tiles both by position and in map order. PlaceTiles and ReadFrom both run Create, which makes
 * the tiles and links their neighbours, and then Placed, which hooks hover and building events
 * onto the tiles and raises the all-placed signal last. After that, DoTick grows every tile's
 * resources, PunchTiles turns tiles into holes and announces them, and WriteTo saves each tile's
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Zenject;
using UniRx;

namespace RALVALOR.Core.Models.Tiles
{
    /// <summary>
    /// The tiles of the map: placed once at the run's start, then their resources grow with each tick. Each tile
    /// knows whether the mouse pointer rests on it and the building standing on it.
    /// </summary>
    public class TileService : ITileService, ITimeDependent, IPersistentService
    {
        /// <summary>
        /// Holds the same tiles as _tileList, keyed for lookup; Create fills both at once.
        /// </summary>
        private readonly Dictionary<Position, AbstractTile> _tiles = new();
        private readonly List<ITile> _tileList = new();
        /// <summary>
        /// Set only once, at the end of Placed; as a ReactiveProperty it replays its value, so an
        /// observer that comes later still hears of the placement.
        /// </summary>
        private readonly ReactiveProperty<bool> _allTilesPlaced = new(false);
        private readonly Subject<IReadOnlyCollection<Position>> _tilesPunched = new();
        private readonly IMap _map;
        private readonly GrowingResourcesBalancing _balancing;
        private readonly IPositionService _positionService;
        /// <summary>
        /// Its Value is read only inside Placed, when the tiles are already built.
        /// </summary>
        private readonly ILazyInject<IBuildingService> _buildingService;

        public TileService(IMap map, GrowingResourcesBalancing balancing, IPositionService positionService,
            ILazyInject<IBuildingService> buildingService)
        {
            _map = map;
            _balancing = balancing;
            _positionService = positionService;
            _buildingService = buildingService;
        }

        public IReadOnlyList<ITile> Tiles => _tileList;

        public bool Exists(Position position)
        {
            return _tiles.ContainsKey(position);
        }

        public ITile Get(Position position)
        {
            // Throws KeyNotFoundException for a position off the map, so call Exists first when
            // that can happen.
            return _tiles[position];
        }

        public IEnumerable<T> GetTilesOfType<T>()
        {
            // Filters by runtime type, so T may be a tile class such as ForestTile or an interface
            // the tiles implement.
            return _tileList.OfType<T>();
        }

        public IObservable<Unit> OnAllTilesPlacedAObservable()
        {
            // Where drops the initial false, so this fires once, when Placed sets true, or at once
            // for an observer that subscribes after that.
            return _allTilesPlaced.Where(placed => placed).AsUnitObservable();
        }

        public IObservable<IReadOnlyCollection<Position>> OnTilesPunchedAObservable()
        {
            return _tilesPunched;
        }

        /// <summary>
        /// Places the tiles of the map, fresh: the first thing of a new run.
        /// </summary>
        public void PlaceTiles()
        {
            Create();
            Placed();
        }

        public void PunchTiles(IReadOnlyCollection<Position> positions)
        {
            foreach (Position position in positions)
            {
                // Every position must belong to a tile. The event below fires once, after all
                // holes are made, and carries the caller's collection.
                _tiles[position].MakeHole();
            }

            _tilesPunched.OnNext(positions);
        }

        /// <summary>
        /// The resources of the tiles grow.
        /// </summary>
        public void DoTick(Tick tick)
        {
            foreach (AbstractTile tile in _tiles.Values)
            {
                tile.Resources.Grow();
            }
        }

        public void WriteTo(GameData gameData)
        {
            // One TileData per tile, in dictionary order; ReadFrom looks the tiles up by position,
            // so this order does not matter.
            gameData.map.tiles = _tiles.Values.Select(tile => tile.ToData()).ToList();
        }

        /// <summary>
        /// Places the tiles of the map as they were saved.
        /// </summary>
        public void ReadFrom(GameData gameData)
        {
            // The tiles are first built fresh from the map, so each saved tile's q and r must
            // match a map tile. Placed comes last, so hover and building events are hooked up on
            // tiles that are already restored.
            Create();
            foreach (TileData data in gameData.map.tiles)
            {
                _tiles[new Position(data.q, data.r)].Restore(data);
            }

            Placed();
        }

        private void Create()
        {
            // Dictionary.Add throws on a repeated position. Because _tiles is never cleared,
            // Create may run only once per service.
            foreach (MapTile mapTile in _map.Tiles)
            {
                AbstractTile tile = Create(mapTile, new TileResources(mapTile.Type, _balancing));
                _tiles.Add(tile.Position, tile);
                _tileList.Add(tile);
            }

            // This is a second pass because Exists and Get can find a neighbour only after every
            // tile is in _tiles. Neighbour positions off the map are dropped, so an edge tile has
            // fewer neighbours.
            foreach (AbstractTile tile in _tiles.Values)
            {
                tile.NeighbouringTilesExclusive = tile.Position.NeighbouringPositions.Where(Exists).Select(Get).ToList();
            }
        }

        private void Placed()
        {
            // A hovered position off the map becomes null. StartWith(null) and Pairwise give the
            // first hover a null previous tile, so each move clears the old tile's flag and sets
            // the new one, and moving off the map only clears.
            _positionService.OnPositionHoveredAsObservable()
                .Select(position => _tiles.GetValueOrDefault(position))
                .StartWith((AbstractTile)null)
                .Pairwise()
                .Subscribe(pair =>
                {
                    if (pair.Previous != null)
                    {
                        pair.Previous.Hoverable.Hovered = false;
                    }

                    if (pair.Current != null)
                    {
                        pair.Current.Hoverable.Hovered = true;
                    }
                });
            _buildingService.Value.OnBuildingPlacedAsObservable().Subscribe(building =>
            {
                // Only the building's positions that lie on the map get the building.
                foreach (Position position in building.Positions.Where(Exists))
                {
                    _tiles[position].PlaceBuilding(building);
                }
            });
            // Set after the subscriptions above, so observers of the all-placed signal find hover
            // and building tracking already running.
            _allTilesPlaced.Value = true;
        }

        private static AbstractTile Create(MapTile tile, TileResources resources)
        {
            // Ruin has the same value as Ruins, so the Ruins arm covers it as well. TileType.None,
            // or any value not listed, throws.
            return tile.Type switch
            {
                TileType.Plain => new PlainTile(tile, resources),
                TileType.Forest => new ForestTile(tile, resources),
                TileType.Rock => new RockTile(tile, resources),
                TileType.CopperOre => new CopperOreTile(tile, resources),
                TileType.MushroomSwamp => new MushroomSwampTile(tile, resources),
                TileType.PoppyField => new PoppyFieldTile(tile, resources),
                TileType.ToadPond => new ToadPondTile(tile, resources),
                TileType.Ruins => new RuinTile(tile, resources),
                _ => throw new ArgumentOutOfRangeException(nameof(tile), tile.Type, "is no tile of a map")
            };
        }
    }
}
