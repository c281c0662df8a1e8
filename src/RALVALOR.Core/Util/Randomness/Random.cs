namespace RALVALOR.Core.Util.Randomness
{
    public static class Random
    {
        /// <summary>
        /// The generator of the game's own chances: the game draws from it in the same order every time, so that a
        /// run can be reproduced from its seed.
        /// </summary>
        private static System.Random _deterministic = new(0);

        /// <summary>
        /// Starts the game's reproducible chances over from the seed.
        /// </summary>
        public static void SetSeed(int seed)
        {
            _deterministic = new System.Random(seed);
        }

        /// <summary>
        /// A value of the game's reproducible state, in [min, max].
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)_deterministic.NextDouble() * (max - min);
        }

        /// <summary>
        /// A value of the game's reproducible state, in [min, max).
        /// </summary>
        public static int Range(int min, int max)
        {
            return min < max ? _deterministic.Next(min, max) : min;
        }

        /// <summary>
        /// A value that is not part of the game's reproducible state (effects, looks), in [min, max].
        /// </summary>
        public static float NonDeterministicRange(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// A value that is not part of the game's reproducible state, in [min, max).
        /// </summary>
        public static int NonDeterministicRange(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// Heads or tails, not part of the game's reproducible state.
        /// </summary>
        public static bool NonDeterministicNextBool()
        {
            return UnityEngine.Random.Range(0, 2) == 1;
        }
    }
}
