namespace RALVALOR.Core.Pathfinding
{
    /// <summary>
    /// What moving over a tile costs.
    /// </summary>
    public interface IMovementCosts
    {
        /// <summary>
        /// Ticks it takes to move from the tile to a neighbouring one.
        /// </summary>
        float MoveAwayFromTicks { get; }
    }
}
