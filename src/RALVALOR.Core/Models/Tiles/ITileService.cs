namespace RALVALOR.Core.Models.Tiles
{
    /// <summary>
    /// The tiles of the map.
    /// </summary>
    public interface ITileService
    {
        ITile Get(Position position);
    }
}
