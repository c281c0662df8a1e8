namespace RALVALOR.Core.Models.MacroTiles
{
    public class MacroTile
    {
    }
}
