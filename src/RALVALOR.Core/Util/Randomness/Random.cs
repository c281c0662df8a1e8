namespace RALVALOR.Core.Util.Randomness
{
    public static class Random
    {
        /// <summary>
        /// A value that is not part of the game's reproducible state (effects, looks), in [min, max].
        /// </summary>
        public static float NonDeterministicRange(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
