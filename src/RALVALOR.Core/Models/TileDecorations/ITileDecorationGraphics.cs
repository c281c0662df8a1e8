namespace RALVALOR.Core.Models.TileDecorations
{
    public interface ITileDecorationGraphics
    {
    }
}
