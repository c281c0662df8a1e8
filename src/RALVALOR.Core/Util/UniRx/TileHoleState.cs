namespace RALVALOR.Core.Util.UniRx
{
    public enum TileHoleState
    {
        Available,
        None,
        Filled,
    }
}
