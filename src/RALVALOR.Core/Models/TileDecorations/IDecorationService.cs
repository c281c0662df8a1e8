/*
 * Looks up the decoration placed on a tile position, if there is one.
 */
namespace RALVALOR.Core.Models.TileDecorations
{
    public interface IDecorationService
    {
        bool TryGetDecoration(Position position, out IDecoration decoration);
    }
}
