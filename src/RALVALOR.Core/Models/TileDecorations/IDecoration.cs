namespace RALVALOR.Core.Models.TileDecorations
{
    public interface IDecoration
    {
    }
}
