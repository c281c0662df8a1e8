using UnityEngine;

namespace RALVALOR.Core.Util.Randomness
{
    public static class Vector2Extensions
    {
        /// <summary>
        /// A value in the range [x, y] of the vector; for looks, outside the reproducible state.
        /// </summary>
        public static float GetRandomValue(this Vector2 range)
        {
            return Random.NonDeterministicRange(range.x, range.y);
        }
    }
}
