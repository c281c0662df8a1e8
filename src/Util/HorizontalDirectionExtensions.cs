/*
 * Converts between HorizontalDirection and numbers or vectors, where Left is -1 or Vector3.left
 * and Right is 1 or Vector3.right.
 */
using System;
using UnityEngine;

namespace RALVALOR.Game.Util
{
    public static class HorizontalDirectionExtensions
    {
        public static float ToNumericalValue(this HorizontalDirection horizontalDirection)
        {
            // Any value other than Left or Right throws here, whereas ToVector3 maps every
            // non-Left value to right.
            return horizontalDirection switch
            {
                HorizontalDirection.Left => -1f,
                HorizontalDirection.Right => 1f,
                _ => throw new ArgumentOutOfRangeException(nameof(horizontalDirection), horizontalDirection, null)
            };
        }

        public static Vector3 ToVector3(this HorizontalDirection horizontalDirection)
        {
            return horizontalDirection == HorizontalDirection.Left ? Vector3.left : Vector3.right;
        }

        public static HorizontalDirection FromNumber(this float number)
        {
            // Zero counts as Left; 0.5 gives Right and -0.5 gives Left.
            return number > 0 ? HorizontalDirection.Right : HorizontalDirection.Left;
        }
    }
}
