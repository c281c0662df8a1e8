using RALVALOR.Core.Util;

namespace RALVALOR.Core.Pathfinding
{
    /// <summary>
    /// A step from a tile to a neighbouring one, which takes a number of ticks.
    /// </summary>
    public readonly struct Movement
    {
        public Movement(Position from, Position to, int duration) : this(from, to, duration, duration)
        {
        }

        private Movement(Position from, Position to, int duration, int durationLeft)
        {
            From = from;
            To = to;
            Duration = duration;
            DurationLeft = durationLeft;
        }

        public Position From { get; }

        public Position To { get; }

        /// <summary>
        /// Ticks the whole step takes.
        /// </summary>
        public int Duration { get; }

        /// <summary>
        /// Ticks until the step is done.
        /// </summary>
        public int DurationLeft { get; }

        /// <summary>
        /// Towards which neighbouring tile the step goes.
        /// </summary>
        public Direction Direction => (To.Q - From.Q, To.R - From.R) switch
        {
            (0, 1) => Direction.NE,
            (1, 0) => Direction.E,
            (1, -1) => Direction.SE,
            (0, -1) => Direction.SW,
            (-1, 0) => Direction.W,
            _ => Direction.NW
        };

        public bool HasJustStarted => DurationLeft == Duration;

        public bool IsDone => DurationLeft <= 0;

        /// <summary>
        /// The step one tick later.
        /// </summary>
        public Movement Continued()
        {
            return new Movement(From, To, Duration, DurationLeft - 1);
        }
    }
}
