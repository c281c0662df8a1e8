/*
 * Extension methods that move an IMovable's transform toward the target tile of a Movement using a
 * linear DOTween tween, face it along the direction of travel, and stop that tween. AnimateMove
 * can resume a movement already under way by first snapping to its interpolated position. It also
 * adds an optional random offset and a small overshoot to the target.
 */
using DG.Tweening;
using RALVALOR.Core;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Game.Util;
using UnityEngine;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.Entities
{
    public static class MovableExtensions
    {
        private const float OverShootFactor = 0.1f;

        public static void AnimateMove(this IMovable movable, Movement movement, float deviationFactor = 0)
        {
            if (movable.MovementTween != null)
            {
                movable.MovementTween = null;
            }

            var deviation = Vector3.zero;

            // With a positive factor, the target is pushed away from a random neighbour of To by
            // up to deviationFactor times the vector from that neighbour to To. For example, 0.2
            // moves it up to a fifth of that distance.
            if (deviationFactor > 0)
            {
                var randomNeighbour = movement.To.NeighbouringPositions.TakeRandomOne();
                deviation = Random.NonDeterministicRange(0f, deviationFactor) * (movement.To.ToVector3() - randomNeighbour.ToVector3());
            }

            var toPosition = movement.To.ToVector3() + deviation;

            // Facing is taken from the current transform position to the tile centre, not to the
            // deviated target.
            var horizontalDirection = movable.TransformToMove.position.DirectionTo(movement.To.ToVector3()).x.FromNumber();

            movable.Flip(horizontalDirection);
            
            var gameObject = movable.TransformToMove;

            var from = movement.From.ToVector3();
            var durationLeft = movement.DurationLeft;
            // A movement that has already started is resumed: durationLeft grows by one and the
            // transform snaps to the matching point on the straight line. For example, Duration 4
            // and DurationLeft 2 become 3 left, placing it a quarter of the way from From to To.
            if (!movement.HasJustStarted)
            {
                durationLeft++;
                var currentVectorPosition = from + (movement.To.ToVector3() - from) * ((movement.Duration - durationLeft) / (float)movement.Duration);
                gameObject.position = currentVectorPosition;
            }

            // Each duration unit takes 0.5 s plus a share for the overshoot, so 3 units give 1.5 +
            // 0.15 = 1.65 s.
            var durationInSeconds = (0.5f * durationLeft) + (0.5f * durationLeft * OverShootFactor);
            // The target is pushed further by OverShootFactor times the direction from the current
            // position to the target.
            toPosition += movable.TransformToMove.position.DirectionTo(toPosition) * OverShootFactor;

            movable.MovementTween = gameObject.DOMove(toPosition, durationInSeconds)
                .SetEase(Ease.Linear);

            movable.MovementTween.Play();
        }

        /// <summary>
        /// Starts an animation only when a movement is present; null does nothing.
        /// </summary>
        public static void InitializeMove(this IMovable movable, Movement? movement, float deviationFactor = 0)
        {
            if (movement != null)
            {
                movable.AnimateMove(movement.Value, deviationFactor);
            }
        }

        /// <summary>
        /// Keeps each scale's magnitude and takes only its sign from the direction's numeric value.
        /// </summary>
        public static void Flip(this IMovable movable, HorizontalDirection horizontalDirection)
        {
            foreach (var transformToFlip in movable.TransformsToFlip)
            {
                var localScale = transformToFlip.localScale;
                localScale.x = Mathf.Abs(localScale.x) * horizontalDirection.ToNumericalValue();
                transformToFlip.localScale = localScale;
            }
        }

        /// <summary>
        /// Kills the running tween and clears the reference. With no tween stored, this does
        /// nothing.
        /// </summary>
        public static void StopMovement(this IMovable movable)
        {
            if (movable.MovementTween != null)
            {
                movable.MovementTween.Kill();
                movable.MovementTween = null;
            }
        }
    }
}
