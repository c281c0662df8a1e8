/*
 * Drives the game camera through two states, normal and strategy, and keeps audio and game systems
 * in step with it. Initialize builds a GameCamera bounded by the map shape's extent and gives it
 * to both states. It then subscribes to strategy-view changes, sector exploration and external
 * reposition requests; repositioning ends in the normal state's RepositionTo. Each frame Update
 * publishes the active state's focus and, unless a disable reason is registered, switches state
 * when the active one asks and runs its update. A second class adds or removes disable reasons for
 * window focus and game over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Sectors;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Camera.States;
using RALVALOR.Game.Entities;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace RALVALOR.Game.Camera
{
  /// <summary>
  /// Initialize must complete before Update and LateUpdate do any work, because _isInitialized
  /// gates both.
  /// </summary>
  public class CameraController : MonoBehaviour, IInitializable, ICameraController
  {
    [Inject] private UnityEngine.Camera _camera = default!;
    [Inject] private IMapShapeService _mapShapeService = default!;
    [Inject] private ITickService _tickService = default!;
    [Inject] private IPositionService _positionService = default!;
    [Inject] private ISectorExplorationService _sectorExplorationService = default!;
    [Inject] private IUIService _uiService = default!;
    [Inject] private IPlaceBuildingService _placeBuildingService = default!;
    [Inject] private IMapModeService _mapModeService = default!;
    [Inject] private ICameraRepositionService _cameraRepositionService = default!;
    [Inject] private AgentEntityFactory _agentEntityFactory = default!;

    [SerializeField] private NormalCameraState normalCameraState = default!;
    [SerializeField] private StrategyCameraState strategyCameraState = default!;

    [Header("Misc")]
    [SerializeField] private float repositionDelay = 1f;

    [Header("Audio listener")]
    [SerializeField] private float minAudioListenerHeight;
    [SerializeField] private float maxAudioListenerHeight;

    public NormalCameraState NormalCameraState => normalCameraState;
    public StrategyCameraState StrategyCameraState => strategyCameraState;

    public static bool HotkeysDisabled { get; set; }

    private GameCamera GameCamera { get; set; } = default!;
    /// <summary>
    /// Maps the camera's mode to the state object that handles it. Any mode other than Normal and
    /// Strategy throws, so a new CameraMode value needs a case here.
    /// </summary>
    private ICameraState CurrentCameraState => GameCamera.CurrentCameraMode switch
    {
        CameraMode.Normal => normalCameraState,
        CameraMode.Strategy => strategyCameraState,
        _ => throw new ArgumentOutOfRangeException()
    };

    /// <summary>
    /// True on any movement-axis input, a middle-mouse press this frame, or nonzero scroll. It is
    /// static, so it can be checked without a controller instance.
    /// </summary>
    public static bool AnyCameraInput() =>
      new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")) != Vector2.zero ||
      Input.GetMouseButtonDown(2) ||
      Input.GetAxisRaw("Mouse ScrollWheel") != 0;

    /// <summary>
    /// Update is suspended while this set is non-empty. Because it is a set, repeated DisableUpdate
    /// calls with the same reason collapse, so a single EnableUpdate clears that reason however
    /// many times it was added.
    /// </summary>
    private readonly ISet<CameraUpdateDisableReason> _updateDisableReasons = new HashSet<CameraUpdateDisableReason>();
    private bool _isInitialized;

    private AudioListener _audioListener = default!;

    public void Initialize()
    {
      (Vector2 horizontal, Vector2 vertical) = DetermineMapDimensions();

      // The map extent is passed in as (minX, maxX) and (minZ, maxZ) pairs.
      GameCamera = new GameCamera(_camera, horizontal, vertical);
      // Both states share one GameCamera. The lambda makes CannotZoom report whether the mouse is
      // over UI.
      normalCameraState.Initialize(GameCamera, this,
        () => _uiService.MouseIsOverUI);
      strategyCameraState.Initialize(GameCamera, this,
        () => _uiService.MouseIsOverUI);

      GameCamera.Distance = normalCameraState.InitialDistance;

      this.OnStrategyViewMidChangedAsObservable()
        .Subscribe(inStrategyView =>
        {
          // Entering strategy view force-pauses the tick and leaving resumes it, both under the
          // StrategyCamera reason. Because the stream is distinct, pause and resume alternate.
          ForcePause(inStrategyView);
          PostFabricEvent(inStrategyView);

          // The fire coverage overlay and any ongoing building placement are cancelled only on
          // entering strategy view, and are not restored on leaving.
          if (_mapModeService.IsEnabled(MapMode.FireCoverage) && inStrategyView)
          {
            _mapModeService.DisableMapMode(MapMode.FireCoverage);
          }

          if (_placeBuildingService.PlacementOngoing && inStrategyView)
          {
            _placeBuildingService.Abort();
          }
        })
        .AddTo(this);

      // Only explorations flagged for repositioning move the camera, to the center of the explored
      // sectors' centers. The delay uses a scheduler that ignores time scale, so it still elapses
      // while the game is paused, and the move zooms out to the normal state's maximum distance.
      _sectorExplorationService.OnSectorExploredAsObservable()
        .Where(result => result.ShouldRepositionCamera)
        .Select(result => result.SectorCenters)
        .Select(positions => positions.Select(position => position.ToVector3()).Center())
        .Delay(TimeSpan.FromSeconds(repositionDelay), Scheduler.MainThreadIgnoreTimeScale)
        .Subscribe(position => Reposition(position, CameraRepositionMode.Normal))
        .AddTo(this);

      _cameraRepositionService.OnRepositionedAsObservable()
        .Subscribe(HandleRepositionRequest)
        .AddTo(this);

      // Taken from a child object; PositionAudioListener moves it each LateUpdate.
      _audioListener = GetComponentInChildren<AudioListener>();

      // The starting state (Normal, set by GameCamera's constructor) is entered before the flag is
      // set, so Update never runs a state that has not been entered.
      CurrentCameraState.OnStateEnter();
      _isInitialized = true;
    }

    public Vector3 ScreenToWorldPoint(Vector3 screenPoint)
    {
      return GameCamera.ScreenToWorldPoint(screenPoint);
    }

    public void RepositionOnAgent(Agent agent, CameraRepositionMode repositionMode)
    {
      // Agents without a spawned entity are ignored. Otherwise the camera moves to the entity's
      // transform without zooming out.
      bool found = _agentEntityFactory.ExistsAgentWithId(agent.Id);
      if (found)
      {
        AgentEntity agentEntity = _agentEntityFactory.FindById(agent.Id);
        Reposition(agentEntity.transform.position, repositionMode, false);
      }
    }

    private bool IsUpdateDisabled => _updateDisableReasons.Count > 0;

    public void DisableUpdate(CameraUpdateDisableReason reason) => _updateDisableReasons.Add(reason);

    public void EnableUpdate(CameraUpdateDisableReason reason) => _updateDisableReasons.Remove(reason);

    public bool UpdateDisabledByReason(CameraUpdateDisableReason reason) => _updateDisableReasons.Contains(reason);

    private void Reposition(Vector3 position, CameraRepositionMode repositionMode, bool zoomOut = true)
    {
      // Repositioning is ignored outside the normal state, and this includes exploration and
      // external requests. When zoomOut is true the normal state's MaxDistance is passed; when
      // false, null is passed. Every caller except the exploration subscription passes false.
      if (GameCamera.CurrentCameraMode != CameraMode.Normal) return;

      normalCameraState.RepositionTo(position, zoomOut ? normalCameraState.MaxDistance : null, repositionMode);
    }

    private void HandleRepositionRequest(CameraRepositionRequest request)
    {
      Vector3 position = request.Position.ToVector3();
      CameraRepositionMode repositionMode = request.Mode;
      Reposition(position, repositionMode, false);
    }

    public void ZoomAfterLoadingScreen()
    {
      ZoomBy(normalCameraState.ZoomDistanceAfterLoadingScreen);
    }

    public bool IsInStrategyView => GameCamera.CurrentCameraMode == CameraMode.Strategy;

    private void ZoomBy(float distance)
    {
      // Adds to the current distance at the current focus, e.g. Distance 20 with
      // ZoomDistanceAfterLoadingScreen -5 requests 15. It is ignored outside the normal state.
      if (GameCamera.CurrentCameraMode != CameraMode.Normal) return;

      normalCameraState.RepositionTo(
        GameCamera.Position,
        GameCamera.Distance + distance,
        CameraRepositionMode.Normal
      );
    }

    private Tuple<Vector2, Vector2> DetermineMapDimensions()
    {
      // Bounds come from the minimum and maximum x and z of every map shape position. An empty
      // shape makes Min throw.
      float minWidth = _mapShapeService.Shape.Positions.Select(p => p.ToVector3().x).Min();
      float maxWidth = _mapShapeService.Shape.Positions.Select(p => p.ToVector3().x).Max();
      float minHeight = _mapShapeService.Shape.Positions.Select(p => p.ToVector3().z).Min();
      float maxHeight = _mapShapeService.Shape.Positions.Select(p => p.ToVector3().z).Max();

      return new Tuple<Vector2, Vector2>(new Vector2(minWidth, maxWidth), new Vector2(minHeight, maxHeight));
    }

    private void Update()
    {
      if (!_isInitialized) return;

      // Focus is published every frame even while update is disabled, so position consumers stay
      // current when the window is unfocused or the game is over.
      _positionService.Focus(CurrentCameraState.GetCurrentFocus().ToPosition());

      if (IsUpdateDisabled) return;

      // Exit must run before the mode changes, because CurrentCameraState is derived from the
      // mode. GetNext flips Normal and Strategy, and the new state is entered and updated in this
      // same frame.
      if (CurrentCameraState.TransitionConditionsMet())
      {
        CurrentCameraState.OnStateExit();
        GameCamera.CurrentCameraMode = GameCamera.CurrentCameraMode.GetNext();
        CurrentCameraState.OnStateEnter();
      }

      CurrentCameraState.OnStateUpdate();
    }

    private void LateUpdate()
    {
      if (!_isInitialized) return;

      PositionAudioListener();
    }

    /// <summary>
    /// Last zoom ratio sent to the audio system. Starting at -1 makes the first call send the ratio
    /// unless the ratio is itself -1.
    /// </summary>
    private float _currentAudioCameraDistance = -1f;

    private void PositionAudioListener()
    {
      // The listener sits above the camera focus at a height interpolated by the normal state's
      // zoom ratio, e.g. min 10, max 50 and ratio 0.25 give 20. Lerp clamps the ratio to 0..1, and
      // the ratio is read from the normal state even in strategy view.
      _audioListener.transform.position = GameCamera.Position
        .WithY(Mathf.Lerp(minAudioListenerHeight, maxAudioListenerHeight, NormalCameraState.ZoomRatio));

      float ratio = NormalCameraState.ZoomRatio;

      // Only set if there is an actual change
      if (Mathf.Abs(_currentAudioCameraDistance - ratio) > Mathf.Epsilon)
      {
        FabricEventManager.SetGlobalParameter(FabricGlobalParameterName.CameraZoom, ratio);
        _currentAudioCameraDistance = ratio;
      }
    }

    private void ForcePause(bool pause)
    {
      if (pause)
        _tickService.Tick.ForcePause(ForcedPauseReason.StrategyCamera);
      else
        _tickService.Tick.ForceResume(ForcedPauseReason.StrategyCamera);
    }

    private void PostFabricEvent(bool enter)
    {
      // Plays the strategy-view toggle sound, on or off depending on the direction.
      FabricEventManager.PostEvent(enter ?
        FabricEventName.Sfx_toggle_strategy_view_on :
        FabricEventName.Sfx_toggle_strategy_view_off);
    }
  }

  /// <summary>
  /// Ties two of the controller's disable reasons to outside events: window focus, polled every
  /// frame, and game over.
  /// </summary>
  public class CameraControllerUpdateDisablingInitializer : IInitializable
  {
    private readonly ICameraController _cameraController;
    private readonly IGameService _gameService;

    [Inject]
    public CameraControllerUpdateDisablingInitializer(ICameraController cameraController, IGameService gameService)
    {
      _cameraController = cameraController;
      _gameService = gameService;
    }

    public void Initialize()
    {
      // Polling Application.isFocused and keeping only changes means the callback runs once per
      // focus change. The checks against the existing reason avoid adding or removing it twice.
      Observable.EveryUpdate()
        .Select(_ => Application.isFocused)
        .DistinctUntilChanged()
        .Subscribe(isFocused =>
        {
          bool disabledAlready =
            _cameraController.UpdateDisabledByReason(CameraUpdateDisableReason.UnFocusedWindow);

          if (isFocused && disabledAlready)
          {
            _cameraController.EnableUpdate(CameraUpdateDisableReason.UnFocusedWindow);
          }

          if (!isFocused && !disabledAlready)
          {
            _cameraController.DisableUpdate(CameraUpdateDisableReason.UnFocusedWindow);
          }
        })
        .AddToScene();

      // GameOver is added here and nothing here removes it, so camera updates stay off once it
      // fires.
      _gameService.OnGameOverAsObservable()
        .Subscribe(_ => _cameraController.DisableUpdate(CameraUpdateDisableReason.GameOver))
        .AddToScene();
    }
  }
}
