namespace RALVALOR.Core.Util
{
    public enum Direction
    {
        North,
        NorthWest,
        West,
        South,
        SouthEast,
        East,
        NE,
        NW,
        GetNextCorner,
        E,
        SE,
        SW,
        W,
    }
}
