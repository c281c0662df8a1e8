/*
 * Fills the preferences window from its view model. Each button, found by its query name, gets a
 * caption and a click action; the full-version button is shown or hidden by a flag; and the
 * version label gets the extended version string.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.GamePreferences
{
  public class GamePreferencesView : View<GamePreferencesViewModel>
  {
    [Q("end-run-button")] private Button _endRunGameButton;
    [Q("discord-button")] private Button _discordButton;
    [Q("save-and-quit-button")] private Button _saveAndQuitButton;
    [Q("version")] private Label _versionLabel;
    [Q("steam-full-version-button")] private Button _steamFullVersionButton;

    /// <summary>
    /// Captions and flags are read once, at bind time. Later changes in the view model do not reach
    /// the controls.
    /// </summary>
    public override IDisposable Bind(GamePreferencesViewModel viewModel)
    {
      _discordButton.text = viewModel.DiscordButtonCaption;
      _discordButton.Bind(viewModel.OpenDiscordChannel).AddTo(this);

      _endRunGameButton.text = viewModel.EndRunButtonCaption;
      _endRunGameButton.Bind(viewModel.EndRun).AddTo(this);
      // End-run stays clickable only if the game status was not GameOver when the window was
      // bound.
      _endRunGameButton.SetEnabled(!viewModel.IsGameOver);

      _saveAndQuitButton.text = viewModel.SaveAndQuitButtonCaption;
      _saveAndQuitButton.Bind(viewModel.SaveAndQuit).AddTo(this);

      _steamFullVersionButton.text = viewModel.SteamFullVersionButtonCaption;
      _steamFullVersionButton.SetDisplay(viewModel.SteamFullVersionButtonVisible);
      _steamFullVersionButton.Bind(viewModel.ShowSteamFullVersionOverlay).AddTo(this);

      _versionLabel.text = viewModel.Version;

      return this;
    }
  }
}
