namespace RALVALOR.Core.Util.UniRx
{
    /// <summary>
    /// Whether the ground of a tile is whole or has been punched out. The views name the whole ground in several ways.
    /// </summary>
    public enum TileHoleState
    {
        Filled,
        Hole,

        None = Filled,
        Available = Filled
    }
}
