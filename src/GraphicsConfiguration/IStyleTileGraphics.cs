/*
 * Looks up tile graphics by style; Has reports whether a style has graphics.
 */
using RALVALOR.Core.Models.Tiles;

namespace RALVALOR.Game.GraphicsConfiguration {
    public interface IStyleTileGraphics {
        TileTypeGraphics GetFor(TileStyle style);
        bool Has(TileStyle style);
    }
}
