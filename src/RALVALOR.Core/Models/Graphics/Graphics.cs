using System;

namespace RALVALOR.Core.Models.Graphics
{
    /// <summary>
    /// The name the graphics asset goes by in the model. The graphics data (sprites, textures, colors by biome and
    /// tile type) is the Game's: it hands the model what the model needs through <see cref="MacroTiles.IMacroTileGraphics"/>
    /// and <see cref="TileDecorations.ITileDecorationGraphics"/>, so this holds nothing of its own.
    /// </summary>
    [Serializable]
    public class Graphics
    {
    }
}
