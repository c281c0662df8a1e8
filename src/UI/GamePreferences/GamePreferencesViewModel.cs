/*
 * Supplies the preferences window with upper-cased localized captions, flags and actions. Captions
 * are localized again on every read. Three actions post the same button sound before acting. Save
 * and quit asks for confirmation first; only a confirmed answer starts an async save followed by a
 * main menu load, and any other answer does nothing.
 */
using System;
using Cysharp.Threading.Tasks;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.DistributionPlatform;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Dialogs;
using ConfirmationDialog = RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.GamePreferences
{
  public class GamePreferencesViewModel
  {
    /// <summary>
    /// Keys in the shared table, resolved each time the matching caption property is read.
    /// </summary>
    private static readonly LocaKey EndRunLocaKey = new LocaKey(TableReferenceId.Shared, "game.endRun");
    private static readonly LocaKey SaveAndQuitLocaKey = new LocaKey(TableReferenceId.Shared, "game.saveAndQuit");
    
    private static readonly LocaKey SaveAndQuitConfirmationLocaKey =
      new LocaKey(TableReferenceId.Shared, "game.saveAndQuit.confirmation");
    
    private static readonly LocaKey DiscordLocaKey = new LocaKey(TableReferenceId.Shared, "game.discordChannel");

    private static readonly LocaKey
      SteamFullVersionLocaKey = new LocaKey(TableReferenceId.Shared, "game.steamFullVersion");

    private readonly IDistributionPlatformService _distributionPlatformService;
    private readonly IGameService _gameService;
    private readonly ISceneLoader _sceneLoader;
    private readonly IWorldSaveGameService _worldSaveGameService;

    public GamePreferencesViewModel(
      IDistributionPlatformService distributionPlatformService,
      IGameService gameService,
      ISceneLoader sceneLoader,
      IWorldSaveGameService worldSaveGameService)
    {
      _distributionPlatformService = distributionPlatformService;
      _gameService = gameService;
      _sceneLoader = sceneLoader;
      _worldSaveGameService = worldSaveGameService;
    }

    /// <summary>
    /// Upper-casing is applied after localizing, so it works on the translated text.
    /// </summary>
    public string EndRunButtonCaption => EndRunLocaKey.Localize().ToAllcaps();
    public string SaveAndQuitButtonCaption => SaveAndQuitLocaKey.Localize().ToAllcaps();
    public string DiscordButtonCaption => DiscordLocaKey.Localize().ToAllcaps();
    /// <summary>
    /// Decided by the game settings type, not by the distribution platform service.
    /// </summary>
    public bool SteamFullVersionButtonVisible => GameSettings.Type.ShowWishlistFullVersionButton();
    public string SteamFullVersionButtonCaption => SteamFullVersionLocaKey.Localize().ToAllcaps();
    /// <summary>
    /// True only for GameStatus.GameOver; the view uses it to disable ending the run.
    /// </summary>
    public bool IsGameOver => _gameService.GameStatus == GameStatus.GameOver;
    public string Version => GameSettings.ExtendedVersion;

    public void EndRun()
    {
      FabricEventManager.PostEvent(FabricEventName.MM_ButtonExecuteFocus);
      _gameService.EndRun();
    }

    /// <summary>
    /// Returns the dialog subscription, so the caller can dispose it; disposing before an answer
    /// arrives means no save starts.
    /// </summary>
    public IDisposable SaveAndQuit()
      => UIDialogs.OpenConfirmationDialog(SaveAndQuitConfirmationLocaKey.Localize())
        .Subscribe(
          status =>
          {
            if (status == ConfirmationDialog.ConfirmationDialogStatus.Confirmed)
            {
              // The main menu loads only after Save(false) completes. If Save throws, the awaited
              // call stops the lambda before the scene load.
              UniTask.Void(async () =>
              {
                await _worldSaveGameService.Save(false);
                _sceneLoader.LoadMainMenuScene();
              });
            }
          });

    public void OpenDiscordChannel()
    {
      FabricEventManager.PostEvent(FabricEventName.MM_ButtonExecuteFocus);
      Application.OpenURL(GameSettings.DiscordLink);
    }

    public void ShowSteamFullVersionOverlay()
    {
      FabricEventManager.PostEvent(FabricEventName.MM_ButtonExecuteFocus);
      _distributionPlatformService.ActivateFullVersionOverlayToStore();
    }
  }
}
