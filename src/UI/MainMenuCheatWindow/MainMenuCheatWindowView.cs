/*
 * Fills the cheat window. Bind sets the dropdown's placeholder value, its save game choices and
 * the button text from the view model. It wires the button to load the selected entry and shows
 * the player prefs listing as label text.
 */
using System;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Users;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.MainMenuCheatWindow
{
	public class MainMenuCheatWindowView : View<MainMenuCheatWindowViewModel>
	{
		[Q("load-save-game-dropdown-field")] private DropdownField _loadSaveGameDropdownField = null!;
		[Q("load-save-game-button")]         private Button         _loadSaveGameButton         = null!;

		[Q("player-prefs-values")] private Label _playerPrefsValues = null!;

		public override IDisposable Bind(MainMenuCheatWindowViewModel viewModel)
		{
			_loadSaveGameDropdownField.value   = viewModel.LoadSaveGameValue;
			_loadSaveGameDropdownField.choices = viewModel.LoadSaveGameChoices;
			_loadSaveGameButton.text           = viewModel.LoadSaveGameButtonLabel;

			// The dropdown's value and index are read when the button is clicked, so the current
			// selection is passed. The index picks the save game from the view model's list.
			_loadSaveGameButton.Bind(() => { viewModel.LoadSaveGame(_loadSaveGameDropdownField.value, _loadSaveGameDropdownField.index); })
			                   .AddTo(this);

			_playerPrefsValues.text = viewModel.PlayerPrefsValues;
			
			return this;
		}
	}
}
