namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// The maps a run can be played on: the four laid out by hand and the generated one.
    /// </summary>
    public enum MapType
    {
        Playground,
        Gameplay,
        LateGame,
        Balancing,
        Generated
    }
}
