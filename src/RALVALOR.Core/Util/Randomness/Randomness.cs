namespace RALVALOR.Core.Util.Randomness
{
    /// <summary>
    /// The randomness that follows the seed of the run: the same seed gives the same values.
    /// </summary>
    public class Randomness
    {
        private readonly int _seed;

        public Randomness(int seed)
        {
            _seed = seed;
        }

        /// <summary>
        /// The randomness of the run being played (seed 0 until a run sets its own).
        /// </summary>
        public static Randomness Random { get; set; } = new(0);

        /// <summary>
        /// A number that is the same for a position in every run with the same seed, and differs between positions.
        /// </summary>
        public int PositionToHashWithSeed(Position position)
        {
            unchecked
            {
                return ((_seed * 397) ^ position.Q) * 397 ^ position.R;
            }
        }
    }
}
