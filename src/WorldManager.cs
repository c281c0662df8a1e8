/*
 * Drives a game session from startup to the running loop. StartGame disables input and camera
 * updates. For a new run it plays the intro and optional starting choices. It then either restores
 * a save or queues map loading behind the loading screen, and waits for everything to load. After
 * that it re-enables the game and starts the async loop on the main thread. The loop signals
 * WorldTask's worker thread to run one world tick, waits for it to finish, then handles telemetry,
 * autosave and a minimum tick spacing. Dispose, called on application quit, stops both the loop
 * and the worker.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using RALVALOR.Core;
using RALVALOR.Core.AutoPlay;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.CutScenes.Intro;
using RALVALOR.Core.Models.Run;
using RALVALOR.Core.Models.StartingChoices;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Persistence.Autosave;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Telemetry;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Audio.Music;
using RALVALOR.Game.Camera;
using RALVALOR.Game.Loading;
using RALVALOR.Game.UI;
using RALVALOR.Game.UI.Dialogs;
using UniRx;
using UnityEngine;
using Zenject;
using RALVALOR.Game.UI.Dialogs.ConfirmationDialog;

namespace RALVALOR.Game
{
  public class WorldManager : MonoBehaviour, IDisposable
  {
    /// <summary>
    /// The cancel key also serves as the button label of the acknowledge dialog in
    /// GoBackToMainMenu.
    /// </summary>
    private static readonly LocaKey LoadingSaveGameFailedConfirmationMessageLocaKey = new(TableReferenceId.UnitTexts, "loadingSaveGameFailedConfirmation.message");
    private static readonly LocaKey LoadingSaveGameFailedConfirmationConfirmLocaKey = new(TableReferenceId.UnitTexts, "loadingSaveGameFailedConfirmation.confirm");
    private static readonly LocaKey LoadingSaveGameFailedConfirmationCancelLocaKey = new(TableReferenceId.UnitTexts, "loadingSaveGameFailedConfirmation.cancel");
    
    [Inject] private IWorldService _worldService = null!;
    [Inject] private WorldTask _worldTask = null!;
    [Inject] private ITickService _tickService = null!;
    [Inject] private ISaveGameService _saveGameService = null!;
    [Inject] private ISaveGamePersistenceService _saveGamePersistenceService = null!;
    [Inject] private IAutoPlayService _autoPlayService = null!;
    [Inject] private IAsyncLoadingService _asyncLoadingService = null!;
    [Inject] private IUIElementService _uiElementService = null!;
    [Inject] private ICameraController _cameraController = null!;
    [Inject] private MainSceneMusicDirector _mainSceneMusicDirector = null!;
    [Inject] private IMainSceneTelemetryService _mainSceneTelemetryService = null!;
    [Inject] private IRunService _runService = null!;
    [Inject] private IStartingChoiceService _startingChoiceService = null!;
    [Inject] private IIntroCutSceneService _introCutSceneService = null!;
    [Inject] private GameInputManager _gameInputManager = null!;
    [Inject] private ISceneLoader _sceneLoader = null!;
    [Inject] private IAutoSaveService _autoSaveService = null!;

    /// <summary>
    /// Checked once per loop iteration; Dispose clears it, so the loop ends after its current
    /// iteration.
    /// </summary>
    private bool _gameLoopRunning;

    public async UniTask StartGame()
    {
      // Both stay off through loading and are turned back on only at the end of StartGame; a
      // failed restore leaves the scene with them off.
      _gameInputManager.InputEnabled = false;
      _cameraController.DisableUpdate(CameraUpdateDisableReason.LoadingScreen);
      
      // Read into a local because DisableLoadFromSaveGame later clears the service flag, while the
      // branch at the end must still know how this run started.
      var loadFromSaveGame = _saveGameService.ShouldLoadFromSaveGame;
      if (!loadFromSaveGame)
      {
        // Before start, select initial configuration
        await _introCutSceneService.Play();
        if (_startingChoiceService.ShouldShow)
        {
          await _startingChoiceService.Show();
        }
      }
      
      // Flushes scheduled tick subscriptions that the intro or starting choices may have queued,
      // before loading begins.
      TickScheduler.Instance.ExecuteAll();

      // loading screen
      _uiElementService.ShowUiElement(UIElementId.LoadingScreen);
      
      _asyncLoadingService.SetLoading();
      if (loadFromSaveGame)
      {
        // start loading save game
        _tickService.Tick.Pause();
        var restored = _saveGamePersistenceService.Restore();
        // On failure the player acknowledges a dialog and goes to the main menu; nothing below
        // runs.
        if (!restored)
        {
          await GoBackToMainMenu();
          return;
        }
        
        // Cleared so that a later StartGame in this session begins a new run instead of loading
        // the save again.
        _saveGameService.DisableLoadFromSaveGame();
        
        TickScheduler.Instance.ExecuteAll();
      }
      else
      {
        // start loading the map
        _asyncLoadingService.Enqueue(_worldService.StartMapAsync());
      }

      // start loading and wait until everything is there
      await _asyncLoadingService.LoadAll();

      if (!loadFromSaveGame)
      {
        _mainSceneTelemetryService.SendRunStartedEvent();
      }
      
      // end of loading, start game
      _asyncLoadingService.SetDone();
      _mainSceneMusicDirector.TurnOn();
      
      // Runs after loading completes, so the effects of starting choices apply to the loaded
      // world.
      _startingChoiceService.ApplyDelayedEffects();
      
      _uiElementService.HideUiElement(UIElementId.LoadingScreen);
      
      _cameraController.EnableUpdate(CameraUpdateDisableReason.LoadingScreen);
      _cameraController.ZoomAfterLoadingScreen();

      _runService.Run.StartRunTimer();
      _worldTask.Start();
      _gameInputManager.InputEnabled = true;
      StartGameLoopAsync().Forget();
    }

    /// <summary>
    /// Blocks until the dialog emits a status. Confirm deletes the save, disables loading from it
    /// and reloads the main scene. Cancel goes to the main menu, and any other status throws.
    /// </summary>
    private async UniTask ChooseBetweenDeletingAndGoingBackToMainMenu()
    {
      ConfirmationDialogStatus? status = null;
      UIDialogs.OpenConfirmationDialog(LoadingSaveGameFailedConfirmationMessageLocaKey.Localize(),
        LoadingSaveGameFailedConfirmationConfirmLocaKey.Localize(), LoadingSaveGameFailedConfirmationCancelLocaKey.Localize())
        .Subscribe(s =>
        {
          status = s;
        }).AddTo(this);
      // WaitUntil polls once per frame; the subscription set up by AddTo ends when this component
      // is destroyed.
      await UniTask.WaitUntil(() => status != null);
      switch (status!.Value)
      {
        case ConfirmationDialogStatus.Confirmed:
          _saveGameService.DeleteSaveGame();
          _saveGameService.DisableLoadFromSaveGame();
          _sceneLoader.LoadMainScene();
          break;
        case ConfirmationDialogStatus.Canceled:
          _sceneLoader.LoadMainMenuScene();
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
    
    private async UniTask GoBackToMainMenu()
    {
      var acknowledge = false;
      UIDialogs.OpenAcknowledgeDialog(LoadingSaveGameFailedConfirmationMessageLocaKey.Localize(),
        LoadingSaveGameFailedConfirmationCancelLocaKey.Localize())
        .Subscribe(_ =>
        {
          acknowledge = true;
        }).AddTo(this);
      await UniTask.WaitUntil(() => acknowledge);
      _sceneLoader.LoadMainMenuScene();
    }
    
    protected void Update()
    {
      // Feeds the frame's delta time to the tick every frame. This is separate from the
      // parameterless Increment that the loop calls once per simulation tick.
      _tickService.Tick.Increment(UnityEngine.Time.deltaTime);
    }

    protected void OnApplicationQuit()
    {
      Dispose();
    }
    
    private async UniTask StartGameLoopAsync()
    {
      // The first tick may end no earlier than half a second after the loop starts.
      var currentTickEndTime = UnityEngine.Time.time + 0.5f; // TickDuration

      _gameLoopRunning = true;
      while (_gameLoopRunning)
      {
        // While time is paused, the loop yields one frame at a time without ticking; Time.time
        // does not advance at time scale zero, so the deadline is kept.
        if (Mathf.Approximately(UnityEngine.Time.timeScale, 0f))
        {
          await UniTask.WaitForEndOfFrame(this);
          continue;
        }
        
        // Tick time
        _tickService.Tick.Increment();
        // Only signals the worker thread; the world's DoTick runs there, and IsDone is polled each
        // frame on the main thread.
        _worldTask.Tick();
        
        // Wait until the tick is done
        await UniTask.WaitUntil(() => _worldTask.IsDone);
        // Start-of-day telemetry goes out at each day end and at round 1.
        if (_tickService.Tick.IsEndOfDay || _tickService.Tick.Round == 1)
        {
          _mainSceneTelemetryService.SendRunStartOfDayEvent(_tickService.Tick);
        }
        
        // Autosave
        await _autoSaveService.Tick(_tickService.Tick);

        // Wait until the tick duration has passed
        await UniTask.WaitUntil(() =>
          {
            // Each tick lasts at least 0.5 s with no catch-up. For example, with a deadline of
            // 10.5 and tick work done at 10.2, it waits until the frame at about 10.52 and sets
            // the next deadline to about 11.02. A slow tick simply pushes the schedule later.
            if (UnityEngine.Time.time >= currentTickEndTime)
            {
              currentTickEndTime = UnityEngine.Time.time + 0.5f; //TickDuration
              return true;
            }

            return false;
          });
        
        // Execute time dependents subscriptions
        TickScheduler.Instance.ExecuteAll();
        
        // Run auto play from Config
        _autoPlayService.Tick();
      }
    }

    public void Dispose()
    {
      // The loop stops at its next flag check, and the worker thread exits after its current
      // iteration.
      _gameLoopRunning = false;
      _worldTask.Stop();
    }
  }
}
