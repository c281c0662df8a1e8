namespace RALVALOR.Core.Models.MacroTiles
{
    public interface IMacroTileService
    {
    }
}
