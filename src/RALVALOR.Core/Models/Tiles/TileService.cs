using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using UniRx;

namespace RALVALOR.Core.Models.Tiles
{
    public class TileService : ITileService
    {
        private readonly Dictionary<Position, AbstractTile> _tiles = new();
        private readonly List<ITile> _tileList = new();
        private readonly ReactiveProperty<bool> _allTilesPlaced = new(false);
        private readonly Subject<IReadOnlyCollection<Position>> _tilesPunched = new();
        private readonly IMap _map;
        private readonly GrowingResourcesBalancing _balancing;

        public TileService(IMap map, GrowingResourcesBalancing balancing)
        {
            _map = map;
            _balancing = balancing;
        }

        public IReadOnlyList<ITile> Tiles => _tileList;

        public bool Exists(Position position)
        {
            return _tiles.ContainsKey(position);
        }

        public ITile Get(Position position)
        {
            return _tiles[position];
        }

        public IEnumerable<T> GetTilesOfType<T>()
        {
            return _tileList.OfType<T>();
        }

        public IObservable<Unit> OnAllTilesPlacedAObservable()
        {
            return _allTilesPlaced.Where(placed => placed).AsUnitObservable();
        }

        public IObservable<IReadOnlyCollection<Position>> OnTilesPunchedAObservable()
        {
            return _tilesPunched;
        }

        /// <summary>
        /// Places the tiles of the map and joins each to its neighbours.
        /// </summary>
        public void PlaceTiles()
        {
            foreach (MapTile mapTile in _map.Tiles)
            {
                AbstractTile tile = Create(mapTile, new TileResources(mapTile.Type, _balancing));
                _tiles.Add(tile.Position, tile);
                _tileList.Add(tile);
            }

            foreach (AbstractTile tile in _tiles.Values)
            {
                tile.NeighbouringTilesExclusive = tile.Position.NeighbouringPositions
                    .Where(Exists)
                    .Select(Get)
                    .ToList();
            }

            _allTilesPlaced.Value = true;
        }

        /// <summary>
        /// Punches holes into the tiles at the positions: what stood and grew on them goes.
        /// </summary>
        public void PunchTiles(IEnumerable<Position> positions)
        {
            List<Position> punched = positions.Where(Exists).ToList();
            punched.ForEach(position => _tiles[position].MakeHole());
            _tilesPunched.OnNext(punched);
        }

        /// <summary>
        /// One tick: the resources of the tiles grow.
        /// </summary>
        public void OnTick()
        {
            foreach (AbstractTile tile in _tiles.Values)
            {
                tile.Resources.Grow();
            }
        }

        private static AbstractTile Create(MapTile tile, TileResources resources)
        {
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
