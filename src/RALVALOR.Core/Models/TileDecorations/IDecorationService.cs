namespace RALVALOR.Core.Models.TileDecorations
{
    public interface IDecorationService
    {
    }
}
