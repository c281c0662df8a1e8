/*
 * Serves as the base of every tile. Its fixed map data is copied from the MapTile when it is
 * built. Each tile owns its exploration and water state: other code reads them through interfaces,
 * while services in the assembly change them through the internal accessors. It also tracks the
 * building standing on it and whether its ground has been punched out, and raises events for both.
 * ToData and Restore carry the changeable state to and from a save.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Area;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Core.Models.Tiles
{
    /// <summary>
    /// A tile; moving away from it takes a member's step.
    /// </summary>
    public abstract class AbstractTile : ITile
    {
        private readonly Subject<IBuilding> _buildingPlaced = new();
        private readonly Subject<Unit> _holeMade = new();
        private readonly TileExploration _exploration = new();
        private readonly TileWater _tileWater = new();

        protected AbstractTile(MapTile tile, TileResources resources)
        {
            Position = tile.Position;
            Type = tile.Type;
            QuadrantId = tile.QuadrantId;
            Biome = tile.Biome;
            Style = tile.Style;
            Resources = resources;
        }

        public Position Position { get; }

        public TileType Type { get; }

        public QuadrantId QuadrantId { get; }

        public Biome Biome { get; }

        public TileStyle Style { get; }

        /// <summary>
        /// Starts empty and is filled in from inside the assembly, so a tile read before that has
        /// no neighbours.
        /// </summary>
        public IReadOnlyList<ITile> NeighbouringTilesExclusive { get; internal set; } = Array.Empty<ITile>();

        public ITileExploration Exploration => _exploration;

        /// <summary>
        /// Both Explored and Visible count; only Hidden does not.
        /// </summary>
        public bool IsExplored => _exploration.Status != TileExplorationStatus.Hidden;

        public ITileWater TileWater => _tileWater;

        /// <summary>
        /// Looked up from the tile type on every read.
        /// </summary>
        public IMovementCosts MovementCosts => TileMovementCosts.Of(Type);

        public TileResources Resources { get; }

        /// <summary>
        /// Settable from outside, unlike Building.
        /// </summary>
        public Optional<ILocustHive> LocustHive { get; set; } = Optional<ILocustHive>.Empty;

        public Optional<IBuilding> Building { get; private set; } = Optional<IBuilding>.Empty;

        public TileHoleState HoleState { get; private set; } = TileHoleState.Filled;

        public Lightable Lightable { get; } = new();

        ILightable ITile.Lightable => Lightable;

        public Hoverable Hoverable { get; } = new();

        IHoverable ITile.Hoverable => Hoverable;

        public CanShowBuildingArea BuildingArea { get; } = new();

        ICanShowBuildingArea ITile.BuildingArea => BuildingArea;

        public BuildingCanBePlacedIndicator BuildingCanBePlaced { get; } = new();

        ICanShowIfBuildingCanBePlaced ITile.BuildingCanBePlaced => BuildingCanBePlaced;

        /// <summary>
        /// Lets TileExplorationService change the status, which is not possible through
        /// ITileExploration.
        /// </summary>
        internal TileExploration ExplorationState => _exploration;

        internal TileWater Water => _tileWater;

        public IObservable<IBuilding> OnBuildingPlacedOnTileAsObservable()
        {
            return _buildingPlaced;
        }

        public IObservable<Unit> OnHoleMadeAsObservable()
        {
            return _holeMade;
        }

        /// <summary>
        /// The building stands on the tile until it is destroyed.
        /// </summary>
        internal void PlaceBuilding(IBuilding building)
        {
            // Set before the event is raised, so subscribers such as Decoration already see the
            // building. When the building is destroyed, Building becomes empty again, and no event
            // is raised for that.
            Building = Optional<IBuilding>.Of(building);
            building.OnDestroyedAsObservable().Subscribe(_ => Building = Optional<IBuilding>.Empty);
            _buildingPlaced.OnNext(building);
        }

        /// <summary>
        /// The ground of the tile is punched out.
        /// </summary>
        internal void MakeHole()
        {
            // Raises the event on every call.
            HoleState = TileHoleState.Hole;
            _holeMade.OnNext(Unit.Default);
        }

        internal TileData ToData()
        {
            // Saves the position, exploration status, water level, resource count and hole flag.
            return new TileData
            {
                q = Position.Q, r = Position.R, exploration = _exploration.Status, water = _tileWater.WaterLevel,
                resources = Resources.Count, hole = HoleState == TileHoleState.Hole
            };
        }

        /// <summary>
        /// Takes over the saved state, before the tiles count as placed.
        /// </summary>
        internal void Restore(TileData data)
        {
            // Goes through Change, so a restored status that differs from Hidden raises the tile's
            // status event.
            _exploration.Change(data.exploration);
            _tileWater.Change(data.water);
            Resources.Restore(data.resources);
            // Set directly, so restoring a hole raises no hole event.
            HoleState = data.hole ? TileHoleState.Hole : TileHoleState.Filled;
        }
    }
}
