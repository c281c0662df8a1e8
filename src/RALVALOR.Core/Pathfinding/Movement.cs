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
