/*
 * Sets a SpriteMask's front and back sorting orders in one call.
 */
using UnityEngine;

namespace RALVALOR.Game.Util
{
    public static class SpriteMaskExtensions
    {
        public static void AdjustSortingOrder(this SpriteMask spriteMask, int front, int back)
        {
            spriteMask.backSortingOrder = back;
            spriteMask.frontSortingOrder = front;
        }
    }
}
