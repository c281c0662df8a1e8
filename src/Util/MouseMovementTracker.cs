/*
 * Reports once per frame, through a UniRx stream, whether the mouse has moved at least a threshold
 * distance from where it was first sampled. Once true, the answer stays true until Reset.
 */
using System;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Util
{
    public class MouseMovementTracker
    {
        private bool _mouseMoved;
        private Vector3? _firstMousePosition;
        private readonly float _movementThreshold;

        public MouseMovementTracker(float movementThreshold)
        {
            _movementThreshold = movementThreshold;
        }

        /// <summary>
        /// Every subscription to this stream shares this object's state.
        /// </summary>
        public IObservable<bool> MouseMoved => Observable.EveryUpdate()
            .Select(_ => CheckMouseMoved());

        private bool CheckMouseMoved()
        {
            if (_mouseMoved)
            {
                return true;
            }

            // The first check stores the current position as the start. With a threshold of 10, a
            // move of 6 by 8 pixels has magnitude 10 and counts as movement.
            var firstMousePosition = _firstMousePosition ?? (Vector3)(_firstMousePosition = Input.mousePosition);
            var mouseMovement = firstMousePosition - Input.mousePosition;
            if (mouseMovement.magnitude < _movementThreshold)
            {
                return false;
            }

            _mouseMoved = true;
            return true;
        }

        public void Reset()
        {
            _mouseMoved = false;
            _firstMousePosition = null;
        }
    }
}
