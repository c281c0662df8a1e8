namespace RALVALOR.Core.Util.Randomness
{
    /// <summary>
    /// The run's seed: it seeds the game's reproducible chances (<see cref="Random"/>) and the generated map.
    /// </summary>
    public class RandomService
    {
        public RandomService(string seed)
        {
            Seed = seed;
            Random.SetSeed(ToInt(seed));
        }

        public string Seed { get; }

        /// <summary>
        /// FNV-1a: string hashes of .NET change from run to run.
        /// </summary>
        public static int ToInt(string seed)
        {
            uint hash = 2166136261;
            foreach (char character in seed)
            {
                hash = (hash ^ character) * 16777619;
            }

            return unchecked((int)hash);
        }
    }
}
