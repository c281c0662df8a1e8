/*
 * Runs the zoomed-far-out strategy camera: entering the state records the current distance, turns
 * off the culling layers and animates out to a fixed distance and offset. An inward scroll then
 * animates back to the recorded distance, centred on the cursor's world point. Both moves share
 * one coroutine that raises a start event at once and a mid event partway through.
 * TransitionConditionsMet turns true only after the return move finishes.
 */
using System;
using System.Collections;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Event;
using RALVALOR.Core.Util;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace RALVALOR.Game.Camera.States
{
    [Serializable]
    public class StrategyCameraState : CameraState
    {
        /// <summary>
        /// Both events pass true while entering the view and false while leaving it.
        /// </summary>
        public event StrategyViewChangedHandler OnStrategyViewMidChanged;
        public event StrategyViewChangedHandler OnStrategyViewStartChanged;

        [Header("Strategy view")]
        [Tooltip("The distance the camera will be moved to when switching to strategy view.")]
        [SerializeField]
        private float distance = 550;

        [Tooltip("How quick the camera will move to the strategy view position.")]
        [SerializeField]
        private float transitionDuration = 0.3f;

        [Tooltip("How the movement to the strategy view position will be eased.")]
        [SerializeField]
        private EaseType transitionEaseType = EaseType.EaseInSine;

        [Tooltip("When the event for switching to strategy view will be triggered. " +
                 "Changes when quadrant borders and unlock quadrant buttons is shown, as well as when sunspots should disappear.")]
        [SerializeField]
        private float eventTriggerTime = 0.5f;

        [SerializeField]
        private Vector3 viewOffset = new(0, 0, 0);

        [SerializeField]
        [NaughtyAttributes.Layer]
        private int[] objectLayersToCull;

        /// <summary>
        /// Flags that order the state: input is ignored until the view is reached, a second exit is
        /// blocked while one runs, and handover is allowed once the exit ends.
        /// </summary>
        private bool _isAtStrategyView;
        private bool _isLeavingStrategyView;
        private bool _hasLeftStrategyView;
        private float _initialDistance;

        public float TransitionDuration => transitionDuration;

        public override void OnStateEnter()
        {
            // Kept so leaving the view returns to the distance the player had before entering.
            _initialDistance = GameCamera.Distance;
            _isAtStrategyView = false;
            _hasLeftStrategyView = false;
            _isLeavingStrategyView = false;
            // ToggleCullingLayer is called with false for every listed layer; OnMidExit calls it
            // with true partway through leaving.
            objectLayersToCull.ForEach(layer => GameCamera.ToggleCullingLayer(layer, false));
            StartCoroutine(EnterView());
        }


        public override void OnStateExit()
        {
        }

        private void OnMidExit()
        {
            objectLayersToCull.ForEach(layer => GameCamera.ToggleCullingLayer(layer, true));
        }

        public override void OnStateUpdate()
        {
            float scrollDirectionValue = UnityEngine.Input.GetAxisRaw("Mouse ScrollWheel");
            // Scroll input is ignored until EnterView has finished, so the entering animation
            // cannot be reversed halfway.
            if (!_isAtStrategyView || scrollDirectionValue == 0 || CannotZoom)
            {
                return;
            }

            ZoomDirection direction = scrollDirectionValue.GetDirection();
            // The _isLeavingStrategyView check stops repeated inward scrolls from starting
            // overlapping exit coroutines.
            if (direction == ZoomDirection.Inwards && !_isLeavingStrategyView)
            {
                StartCoroutine(ExitView());
            }
        }

        #region Transition

        public override bool TransitionConditionsMet()
        {
            return _hasLeftStrategyView && !CannotZoom;
        }

        #endregion

        public override Vector3 GetCurrentFocus()
        {
            return CursorWorldPosition;
        }

        private IEnumerator EnterView()
        {
            float startDistance = GameCamera.Distance;
            float endDistance = distance;
            yield return Move(startDistance, endDistance, true, viewOffset);
            _isAtStrategyView = true;
        }

        private IEnumerator ExitView()
        {
            float startDistance = distance;
            float endDistance = _initialDistance;
            _isLeavingStrategyView = true;
            // The cursor's world point is sampled once when the exit starts and stays the target
            // for the whole move.
            yield return Move(startDistance, endDistance, false, CursorWorldPosition);
            _hasLeftStrategyView = true;
        }

        private IEnumerator Move(float fromDistance, float toDistance, bool entering, Vector3 desiredPosition)
        {
            float timer = 0f;
            bool eventTriggered = false;
            Vector3 startPosition = GameCamera.Position;
            // The start event fires before any movement so listeners can react as soon as the move
            // begins.
            OnStrategyViewStartChanged?.Invoke(entering);

            while (timer < transitionDuration)
            {
                timer += Time.unscaledDeltaTime;
                float lerpValue = timer / transitionDuration;
                float distanceValue = Mathf.Lerp(fromDistance, toDistance, transitionEaseType.Ease(lerpValue));
                Vector3 positionValue = Vector3.Lerp(startPosition, desiredPosition, transitionEaseType.Ease(lerpValue));
                GameCamera.Distance = distanceValue;
                GameCamera.Position = positionValue;

                // The mid event compares the raw time fraction, not the eased one, to
                // eventTriggerTime. With a 0.3-second move and 0.5, it fires on the first frame
                // past 0.15 seconds, and only once per move.
                if (!eventTriggered && lerpValue >= eventTriggerTime)
                {
                    if (!entering)
                    {
                        // On leaving, the layers are restored just before listeners receive the
                        // mid event.
                        OnMidExit();
                    }
                    eventTriggered = true;
                    OnStrategyViewMidChanged?.Invoke(entering);
                }

                yield return null;
            }

            // These final assignments set the exact end values, whatever the last frame's timing.
            GameCamera.Distance = toDistance;
            GameCamera.Position = desiredPosition;
        }
    }
}
