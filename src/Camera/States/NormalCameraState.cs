/*
 * Drives the close-range game camera: each update advances a zoom-out timer, turns scroll-wheel
 * input into a target distance that the real distance follows, pans by middle-mouse drag or by
 * keys and screen edges, then clamps the position. The target distance in _desiredDistance is
 * shared by zooming, the zoom ratio, the pan speed and the reposition coroutine. RepositionTo
 * animates the camera to a point, and camera input can cut it short. TransitionConditionsMet
 * reports when a sustained full zoom-out plus an outward scroll should hand over to another camera
 * state.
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
    public class NormalCameraState : CameraState
    {
        [Header("Zooming")]
        [SerializeField]
        private float zoomSpeed = 0.8f;

        [SerializeField]
        private float initialDistance = 40f;

        [SerializeField]
        private float minDistance = 15f;

        [SerializeField]
        private float maxDistance = 80f;

        [SerializeField]
        private float zoomDistanceAfterLoadingScreen = -2f;

        [SerializeField]
        private float fullyZoomedOutThreshold = 0.1f;

        [SerializeField]
        private float fullyZoomedInThreshold = 0.1f;

        [SerializeField]
        private float zoomSmoothing = 0.1f;

        [Header("Scrolling")]
        [SerializeField]
        private float scrollAcceleration = 0.1f;

        [SerializeField]
        private float scrollDeceleration = 0.1f;

        [SerializeField]
        private float maxScrollSpeed = 2f;

        [SerializeField]
        private float scrollOffsetLimitMultiplier = 1f;

        [Header("State transition")]
        [Tooltip(
            "Seconds that player needs to be fully zoomed out before allowing to switch to strategy view.")]
        [SerializeField]
        private float transitionDelayTime = 0.5f;

        [Header("Repositioning")]
        [SerializeField]
        private EaseType repositionEaseType = EaseType.EaseOutSine;

        [SerializeField]
        private float slowRepositionTime = 1f;

        [SerializeField]
        private float fastRepositionTime = 0.25f;

        private const int MiddleMouseButton = 2;
        /// <summary>
        /// Grab state for middle-mouse panning: the cursor's world point and the camera position,
        /// resampled every held frame.
        /// </summary>
        private Vector3 _mouseScrollCursorPoint;
        private Vector3 _mouseScrollCameraPosition;
        private bool _isScrollingWithMiddleMouse;
        private bool _isAtEdge;

        /// <summary>
        /// Carried between frames so key and edge scrolling speed up and slow down instead of
        /// starting and stopping at once.
        /// </summary>
        private Vector3 _scrollingVelocity;

        private float _timeFullyZoomedOut;

        private bool _isRepositioning;
        private IEnumerator _repositionCoroutine;
        private float _desiredDistance;
        private Vector3 _zoomMovementPosition;
        private ZoomDirection _lastZoomDirection;

        /// <summary>
        /// Set while a reposition drives the distance, so UpdateSmoothZoom copies the target
        /// straight onto the camera.
        /// </summary>
        private bool _ignoreSmoothing;

        public override void OnStateEnter()
        {
            // Starts the target at the camera's current distance so entering the state causes no
            // zoom jump.
            _desiredDistance = GameCamera.Distance;
            _timeFullyZoomedOut = 0f;
        }


        public override void OnStateExit()
        {
        }

        public override void OnStateUpdate()
        {
            // Zoom runs before UpdateSmoothZoom so a scroll affects the same frame, and
            // ClampPosition runs last so it bounds the movement from zooming and from both kinds
            // of panning.
            UpdateTransitionTimer();
            Zoom();
            UpdateSmoothZoom();
            Scroll();
            ClampPosition();
        }

        public override Vector3 GetCurrentFocus()
        {
            // The focus keeps x, is placed at height 0, and folds the camera height into z through
            // PositionConstants.ZyRatio.
            return new Vector3(GameCamera.Position.x, 0, GameCamera.Position.z * PositionConstants.ZyRatio + GameCamera.Position.y);
        }

        #region Transition

        private bool TransitionScrollDirectionMet => UnityEngine.Input.GetAxisRaw("Mouse ScrollWheel").IsOutwards();

        private bool TransitionDelayMet => _timeFullyZoomedOut > transitionDelayTime;

        public override bool TransitionConditionsMet()
        {
            // All four must hold in the same frame, so the player must already have been fully
            // zoomed out for longer than transitionDelayTime and then scroll outward again.
            return IsFullyZoomedOut && TransitionScrollDirectionMet && TransitionDelayMet && !CannotZoom;
        }

        /// Updates the timer for how long the camera has been fully zoomed out.
        /// This is used for gating the state transition.
        private void UpdateTransitionTimer()
        {
            // Counts consecutive unscaled seconds at full zoom-out; any frame that is not fully
            // zoomed out resets it to zero.
            _timeFullyZoomedOut += Time.unscaledDeltaTime;
            if (!IsFullyZoomedOut)
            {
                _timeFullyZoomedOut = 0;
            }
        }

        #endregion

        #region Scrolling

        private void Scroll()
        {
            // Middle-mouse dragging takes priority, and key and edge scrolling are skipped while
            // the button is held.
            MiddleMouseScroll();
            if (!_isScrollingWithMiddleMouse)
            {
                NormalScroll();
            }
        }

        /// Update method for middle mouse scrolling.
        private void MiddleMouseScroll()
        {
            if (UnityEngine.Input.GetMouseButtonDown(MiddleMouseButton))
            {
                _mouseScrollCursorPoint = CursorWorldPosition;
                _mouseScrollCameraPosition = GameCamera.Position;
            }
            else if (UnityEngine.Input.GetMouseButton(MiddleMouseButton))
            {
                // Moving the camera by how far the grabbed world point drifted from the cursor
                // keeps that point under the cursor; only x and z change.
                Vector3 delta = _mouseScrollCursorPoint - CursorWorldPosition;

                Vector3 newPosition = new Vector3(
                    _mouseScrollCameraPosition.x + delta.x,
                    GameCamera.Position.y,
                    _mouseScrollCameraPosition.z + delta.z);
                GameCamera.Position = newPosition;
                _mouseScrollCursorPoint = CursorWorldPosition;
                _mouseScrollCameraPosition = GameCamera.Position;
            }

            // This is false on the release frame, so normal scrolling resumes in that same update.
            _isScrollingWithMiddleMouse = UnityEngine.Input.GetMouseButton(MiddleMouseButton);
        }

        /// <summary>
        /// Panning gets faster as the camera zooms out: with maxScrollSpeed 2, a zoom ratio of 0
        /// gives 2 and a ratio of 1 gives 4.
        /// </summary>
        private float MaxScrollSpeed => maxScrollSpeed * (1 + ZoomRatio);

        /// Normal scroll using mouse edge and arrow keys.
        private void NormalScroll()
        {
            Vector3 direction = GetScrollDirection();

            if (CameraController.HotkeysDisabled)
            {
                // Velocity is zeroed at once rather than decelerated, so no drift is left over
                // when hotkeys come back.
                _scrollingVelocity = Vector3.zero;
                return;
            }

            bool hasDirection = direction != Vector3.zero;
            Vector3 desiredVelocity = hasDirection ? direction * MaxScrollSpeed : Vector3.zero;
            float acceleration = hasDirection ? scrollAcceleration : scrollDeceleration;

            if (hasDirection)
            {
                // The alignment is positive only when the current velocity points away from the
                // input. A full reversal gives a dot of -1, so alignment is 1 and acceleration
                // doubles. From rest the normalized velocity is zero and alignment is 0.
                float alignment = Vector3.Dot(_scrollingVelocity.normalized, desiredVelocity.normalized) * -1;
                alignment = Mathf.Clamp(alignment, 0, 1);
                acceleration *= 1 + alignment;
            }

            // The acceleration is the largest change in velocity for this call, applied per frame.
            // The resulting velocity is then scaled by unscaled delta time to move the position.
            _scrollingVelocity = Vector3.MoveTowards(_scrollingVelocity, desiredVelocity, acceleration);
            GameCamera.Position += _scrollingVelocity * Time.unscaledDeltaTime;
        }

        private Vector3 GetScrollDirection()
        {
            Vector2 keyboardInput = GetKeyboardInput();
            Vector2 mouseInput = GetMouseInput();
            Vector2 combinedInput = keyboardInput + mouseInput;

            // Normalizing caps the length at 1, so diagonals and keys combined with edges don't go
            // faster. For example, (1,1) becomes about (0.707, 0, 0.707), and the input's y maps
            // to world z.
            return new Vector3(combinedInput.x, 0, combinedInput.y).normalized;
        }

        private Vector2 GetKeyboardInput()
        {
            float xAxis = UnityEngine.Input.GetAxisRaw("Horizontal");
            float yAxis = UnityEngine.Input.GetAxisRaw("Vertical");
            return new Vector2(xAxis, yAxis);
        }

        private Vector2 GetMouseInput()
        {
            // The edge band is 0.2% of screen width, for example 3.84 pixels on a 1920-pixel-wide
            // screen.
            double threshold = 0.002 * Screen.width;
            Vector3 mouseInput = Vector3.zero;

            Vector3 mousePosition = UnityEngine.Input.mousePosition;
            // Each edge scrolls only while the world point 50 pixels inside that edge is still
            // within the map bound on that side.
            if (mousePosition.x >= Screen.width - threshold && mousePosition.x <= Screen.width &&
                GameCamera.ScreenToWorldPoint(new Vector3(Screen.width - 50, 0)).x < GameCamera.MapWidth.y)
            {
                mouseInput.x = 1;
            }

            if (mousePosition.x <= threshold && mousePosition.x >= 0 &&
                GameCamera.ScreenToWorldPoint(new Vector3(50, 0)).x > GameCamera.MapWidth.x)
            {
                mouseInput.x = -1;
            }

            if (mousePosition.y >= Screen.height - threshold && mousePosition.y <= Screen.height &&
                GameCamera.ScreenToWorldPoint(new Vector3(0, Screen.height - 50)).y < GameCamera.MapHeight.y)
            {
                mouseInput.y = 1;
            }

            if (mousePosition.y <= threshold && mousePosition.y >= 0 &&
                GameCamera.ScreenToWorldPoint(new Vector3(0, 50)).y > GameCamera.MapHeight.x)
            {
                mouseInput.y = -1;
            }

            return mouseInput;
        }

        #endregion

        /// Clamps the camera movement to within the boundaries of the map.
        private void ClampPosition()
        {
            // The limit is a radius around the origin: half the map width times
            // scrollOffsetLimitMultiplier. For example, MapWidth (-100, 100) with multiplier 1
            // gives 100.
            float maxDistance = (GameCamera.MapWidth.y - GameCamera.MapWidth.x) / 2 *
                                scrollOffsetLimitMultiplier;

            if (Vector3.Distance(Vector3.zero, GameCamera.Position) >= maxDistance)
            {
                Vector3 direction = Vector3.zero.DirectionTo(GameCamera.Position);
                // Past the radius, the position is replaced by a point at exactly maxDistance
                // along the direction from the origin, so the full 3D position, height included,
                // is rescaled.
                GameCamera.Position = direction * maxDistance;
            }
        }

        #region Zooming

        private void Zoom()
        {
            float scrollValue = UnityEngine.Input.GetAxisRaw("Mouse ScrollWheel");
            if (scrollValue == 0 || CannotZoom)
            {
                return;
            }

            ZoomDirection direction = scrollValue.GetDirection();
            _lastZoomDirection = direction;

            // The check uses the camera's actual distance rather than the target, so scrolling
            // further at a limit is ignored while the camera is there.
            if (!EnsureZoomIsValid(direction, GameCamera.Distance))
            {
                return;
            }

            _desiredDistance += zoomSpeed * direction.GetNumericValue();
            // With the default limits the target stays between 15 and 80 whatever the scroll rate.
            _desiredDistance = Mathf.Clamp(_desiredDistance, minDistance, maxDistance);
            if (direction == ZoomDirection.Inwards && !IsFullyZoomedIn)
            {
                // The cursor's world point is recorded for inward zooms so UpdateSmoothZoom can
                // keep it fixed; it is not recorded when already fully zoomed in.
                _zoomMovementPosition = CursorWorldPosition;
            }
        }

        private void UpdateSmoothZoom()
        {
            // Within 0.001 the distance snaps to the target, so MoveTowards does not creep toward
            // it forever.
            if (Mathf.Abs(GameCamera.Distance - _desiredDistance) < 0.001f)
            {
                GameCamera.Distance = _desiredDistance;
                return;
            }

            if (_ignoreSmoothing)
            {
                GameCamera.Distance = _desiredDistance;
                return;
            }

            // The distance moves toward the target at most zoomSmoothing units per unscaled
            // second.
            GameCamera.Distance = Mathf.MoveTowards(
                GameCamera.Distance,
                _desiredDistance,
                zoomSmoothing * Time.unscaledDeltaTime);
            if (_lastZoomDirection == ZoomDirection.Inwards)
            {
                // The camera is shifted by how far the cursor's world point has drifted from the
                // recorded zoom point, so zooming in heads toward where the cursor was.
                Vector3 delta = CursorWorldPosition - _zoomMovementPosition;
                GameCamera.Position -= new Vector3(delta.x, 0, delta.z);
            }
        }

        private void SetSmoothing(bool enabled)
        {
            _ignoreSmoothing = !enabled;
        }

        private bool EnsureZoomIsValid(ZoomDirection direction, float currentDistance)
        {
            // Inward zooming is allowed only above minDistance, and outward zooming only below
            // maxDistance.
            return direction == ZoomDirection.Inwards && currentDistance > minDistance ||
                   direction == ZoomDirection.Outwards && currentDistance < maxDistance;
        }

        #endregion

        /// <summary>
        /// Maps the target distance to 0..1 over minDistance..maxDistance; any target above
        /// maxDistance reports 1. For example, with 15 and 80 a target of 47.5 gives 0.5.
        /// </summary>
        public float ZoomRatio => _desiredDistance > maxDistance
            ? 1f
            : (_desiredDistance - minDistance) / (maxDistance - minDistance);

        public float InitialDistance => initialDistance;

        public float MaxDistance => maxDistance;

        public float ZoomDistanceAfterLoadingScreen => zoomDistanceAfterLoadingScreen;

        /// <summary>
        /// With the defaults this means a target above 73.5 (ratio over 0.9).
        /// </summary>
        private bool IsFullyZoomedOut => ZoomRatio > 1f - fullyZoomedOutThreshold;

        /// <summary>
        /// With the defaults this means a target of 21.5 or less (ratio at most 0.1).
        /// </summary>
        private bool IsFullyZoomedIn => ZoomRatio <= fullyZoomedInThreshold;

        #region Repositioning

        public void RepositionTo(Vector3 position, float? distance, CameraRepositionMode repositionMode)
        {
            if (_isRepositioning)
            {
                // Only one reposition runs at a time; a new request stops the running one and
                // starts from wherever the camera is now.
                StopCoroutine(_repositionCoroutine);
            }

            _repositionCoroutine = Reposition(position, distance, GetRepositionTimeForMode(repositionMode));
            StartCoroutine(_repositionCoroutine);
        }

        private float GetRepositionTimeForMode(CameraRepositionMode mode)
        {
            return mode switch
            {
                CameraRepositionMode.Slow => slowRepositionTime,
                CameraRepositionMode.Fast => fastRepositionTime,
                CameraRepositionMode.Instant => 0,
                _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null)
            };
        }

        private IEnumerator Reposition(Vector3 position, float? distance, float repositionTime)
        {
            _isRepositioning = true;

            float timer = 0f;
            Vector3 startPosition = GameCamera.Position;
            float startDistance = GameCamera.Distance;
            bool repositionInterrupted = false;

            if (distance.HasValue)
            {
                // Smoothing is turned off only when a distance is given, so the eased target
                // applies to the camera each frame with no lag.
                SetSmoothing(false);
            }

            while (timer < repositionTime)
            {
                // Camera input cancels the move only after the first 0.25 seconds. This keeps
                // input that is already held when the move starts from cancelling it at once.
                if (CameraController.AnyCameraInput() && timer > 0.25f)
                {
                    repositionInterrupted = true;
                    break;
                }

                timer += Time.unscaledDeltaTime;
                // The raw time fraction goes through repositionEaseType before lerping both
                // position and distance.
                float lerpValue = timer / repositionTime;
                Vector3 lerpedPosition =
                    Vector3.Lerp(startPosition, position, repositionEaseType.Ease(lerpValue));
                if (distance.HasValue)
                {
                    float distanceValue = Mathf.Lerp(startDistance, (float)distance,
                        repositionEaseType.Ease(lerpValue));
                    _desiredDistance = distanceValue;
                }

                GameCamera.Position = lerpedPosition;
                yield return null;
            }

            // An interrupted move is left where it stopped; only a completed one snaps exactly to
            // the target position and distance.
            if (!repositionInterrupted)
            {
                GameCamera.Position = position;
                if (distance.HasValue)
                {
                    _desiredDistance = (float)distance;
                    GameCamera.Distance = (float)distance;
                }
            }

            // Smoothing is restored and the busy flag cleared on both completion and interruption.
            SetSmoothing(true);
            _isRepositioning = false;
        }

        #endregion
    }
}
