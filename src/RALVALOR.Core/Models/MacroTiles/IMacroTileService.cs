using System.Collections.Generic;

namespace RALVALOR.Core.Models.MacroTiles
{
    public interface IMacroTileService
    {
        /// <summary>
        /// The macro tile that covers the position, if one does.
        /// </summary>
        bool TryGetMacroTile(Position position, out MacroTile macroTile);

        /// <summary>
        /// The positions the macro tiles of a size cover.
        /// </summary>
        IEnumerable<Position> GetAllPositions(MacroTileSize size);
    }
}
