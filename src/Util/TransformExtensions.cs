/*
 * Tweens a transform's local y to an offset from its first recorded y, and lists a transform's
 * direct children. The static dictionary keeps each transform's y from the first time it is
 * tweened. Later offsets are therefore relative to that value, not to where the transform
 * currently is.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using VectorOptions = DG.Tweening.Plugins.Options.VectorOptions;

namespace RALVALOR.Game.Util
{
    public static class TransformExtensions
    {
        private static readonly IDictionary<Transform, float> OriginalYPositions = new Dictionary<Transform, float>();

        public static void SmoothAdjustYOffset(this Transform transform, float offset, float speed, float delay = 0f)
        {
            if (Mathf.Abs(transform.localPosition.y - offset) <= 0.01f)
            {
                return;
            }

            var sequence = DOTween.Sequence();
            sequence.Insert(delay, transform.CreateSmoothAdjustOffsetSequence(offset, speed));
            sequence.Play();
        }

        /// <summary>
        /// Returns a DOLocalMoveY tween that uses speed as its duration in seconds. With a recorded
        /// y of 2, offset 0.5 moves the transform to 2.5 and offset 0 moves it back to 2.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> CreateSmoothAdjustOffsetSequence(
            this Transform transform, float offset, float speed)
        {
            if (!OriginalYPositions.ContainsKey(transform))
            {
                OriginalYPositions.Add(transform, transform.localPosition.y);
            }

            var newY = OriginalYPositions[transform] + offset;
            return transform.DOLocalMoveY(newY, speed);
        }

        /// <summary>
        /// The iterator is lazy, and childCount is read once when enumeration begins.
        /// </summary>
        public static IEnumerable<Transform> GetChildren(this Transform transform)
        {
            var childCount = transform.childCount;
            for (var i = 0; i < childCount; i++)
            {
                yield return transform.GetChild(i);
            }
        }
    }
}
