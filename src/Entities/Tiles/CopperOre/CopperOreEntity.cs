/*
 * Sets up the single decoration resource shown on copper-ore tiles. It reports a needed neighbour
 * count of 2, sits at the Up corner offset and is kept when a building is placed on the tile.
 */
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util;
using RALVALOR.Game.GraphicsConfiguration;
using UnityEngine;

namespace RALVALOR.Game.Entities.Tiles.CopperOre
{
    public class CopperOreEntity : SingleDecorationResourceEntity
    {
        protected override int NeededNeighbourTileCount => 2;
        protected override string ResourceName => "Copper-ore";
        protected override TileType AssociatedTileType => TileType.CopperOre;
        protected override Vector3 Offset => PositionConstants.Corners.Up;
        protected override SingleResourceGraphics SingleResourceGraphics => TileTypesGraphics.CopperOre;
        protected override bool DestroyOnBuildingPlacedOnTile => false;

        /// <summary>
        /// A neighbour counts only if it lies directly Right or UpRight of the tile; any other
        /// neighbour position returns false.
        /// </summary>
        protected override bool NeighbourTileInCorrectPosition(ITile neighbour, ITile tile)
        {
            return Equals(neighbour.Position, tile.Position.Right) ||
                   Equals(neighbour.Position, tile.Position.UpRight);
        }
    }
}
