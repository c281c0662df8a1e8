/*
 * Sets up the single decoration resource shown on rock tiles. It reports a needed neighbour count
 * of 3 and is destroyed when a building is placed on the tile.
 */
using RALVALOR.Core;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util;
using RALVALOR.Game.GraphicsConfiguration;
using UnityEngine;

namespace RALVALOR.Game.Entities.Tiles.Rock
{
    public class RockEntity : SingleDecorationResourceEntity
    {
        protected override int NeededNeighbourTileCount => 3;
        protected override string ResourceName => "Rock";
        protected override TileType AssociatedTileType => TileType.Rock;
        /// <summary>
        /// The offset adds the vector of the origin's down-right neighbour to the Up corner, so the
        /// rock is shifted one position down-right from where copper ore sits.
        /// </summary>
        protected override Vector3 Offset => Position.Origin.DownRight.ToVector3() + PositionConstants.Corners.Up;
        protected override SingleResourceGraphics SingleResourceGraphics => TileTypesGraphics.Rock;
        protected override bool DestroyOnBuildingPlacedOnTile => true;

        /// <summary>
        /// A neighbour counts only if it lies Right, UpRight or UpLeft of the tile; any other
        /// position returns false.
        /// </summary>
        protected override bool NeighbourTileInCorrectPosition(ITile neighbour, ITile tile)
        {
            return Equals(neighbour.Position, tile.Position.Right) ||
                   Equals(neighbour.Position, tile.Position.UpRight) ||
                   Equals(neighbour.Position, tile.Position.UpLeft);
        }
    }
}
