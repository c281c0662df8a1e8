/*
 * Tilemap builder: it creates a tile's texture and places macro tiles. It updates a water tile
 * given the water level the tile had before.
 */
using RALVALOR.Core.Models.MacroTiles;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Water;
using UnityEngine;

namespace RALVALOR.Game.Entities.Initializers {
    public interface ITilemapsEntity {
        void CreateTileTexture(ITile tile);
        void PlaceMacroTile(MacroTile macroTile);
        void UpdateWaterTile(ITile tile, WaterLevel oldLevel);
    }
}
