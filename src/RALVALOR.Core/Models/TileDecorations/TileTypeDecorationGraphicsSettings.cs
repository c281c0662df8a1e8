namespace RALVALOR.Core.Models.TileDecorations
{
    public class TileTypeDecorationGraphicsSettings
    {
    }
}
