namespace RALVALOR.Core.Models.Tiles.Exploration
{
    /// <summary>
    /// How much the player knows of a tile: nothing (hidden in the fog), what it was like when last seen (explored),
    /// or what it is like now (visible). The views name the statuses in several ways.
    /// </summary>
    public enum TileExplorationStatus
    {
        Hidden,
        Explored,
        Visible,

        Undiscovered = Hidden,
        Revealed = Visible,
        Seen = Visible
    }
}
