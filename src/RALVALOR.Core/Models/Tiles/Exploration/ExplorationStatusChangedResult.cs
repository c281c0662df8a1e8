namespace RALVALOR.Core.Models.Tiles.Exploration
{
    /// <summary>
    /// A tile whose exploration status changed, and whether the view shows its uncovering.
    /// </summary>
    public class ExplorationStatusChangedResult
    {
        public ExplorationStatusChangedResult(Position position, TileExplorationStatus from, TileExplorationStatus to, bool animateUncover)
        {
            Position = position;
            From = from;
            To = to;
            AnimateUncover = animateUncover;
        }

        public Position Position { get; }

        public TileExplorationStatus From { get; }

        public TileExplorationStatus To { get; }

        public bool AnimateUncover { get; }
    }
}
