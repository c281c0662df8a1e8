using System;
using System.Collections.Generic;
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
    /// A tile of the map.
    /// </summary>
    public interface ITile
    {
        Position Position { get; }

        TileType Type { get; }

        QuadrantId QuadrantId { get; }

        Biome Biome { get; }

        TileStyle Style { get; }

        /// <summary>
        /// The tiles around it (without itself) that are on the map.
        /// </summary>
        IReadOnlyList<ITile> NeighbouringTilesExclusive { get; }

        ITileExploration Exploration { get; }

        bool IsExplored { get; }

        ITileWater TileWater { get; }

        IMovementCosts MovementCosts { get; }

        TileResources Resources { get; }

        /// <summary>
        /// The locust hive that covers the tile, if one does.
        /// </summary>
        Optional<ILocustHive> LocustHive { get; }

        /// <summary>
        /// The building that stands on the tile, if one does.
        /// </summary>
        Optional<IBuilding> Building { get; }

        TileHoleState HoleState { get; }

        ILightable Lightable { get; }

        IHoverable Hoverable { get; }

        ICanShowBuildingArea BuildingArea { get; }

        ICanShowIfBuildingCanBePlaced BuildingCanBePlaced { get; }

        IObservable<IBuilding> OnBuildingPlacedOnTileAsObservable();

        IObservable<Unit> OnHoleMadeAsObservable();
    }
}
