/*
 * Backs the cheat window. It offers the cheat save game names as dropdown choices and lists all
 * player prefs as text; both are rebuilt on every read. Loading the chosen entry hands its content
 * to the save storage, enables loading from a save game and then loads the main scene.
 */
using System;
using System.Linq;
using System.Text;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Users;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Cheats;
using UnityEngine.UIElements;
using Zenject;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.UI.MainMenuCheatWindow
{
	public class MainMenuCheatWindowViewModel
	{
		private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(MainMenuCheatWindowViewModel));
		
		private readonly CheatSaveGames          _cheatSaveGames;
		private readonly ISceneLoader            _sceneLoader;
		private readonly ISaveGameService        _saveGameService;
		private readonly ISaveGameStorage        _saveGameStorage;
		private readonly IPlayerPrefsRepository _playerPrefsRepository;

		/// <summary>
		/// This is set on the first accepted load and never reset, so later clicks on this view
		/// model are ignored.
		/// </summary>
		private bool _loadSaveGameStarted;

		public MainMenuCheatWindowViewModel(CheatSaveGames cheatSaveGames,
		                                    ISceneLoader sceneLoader,
		                                    ISaveGameService saveGameService,
		                                    ISaveGameStorage saveGameStorage,
		                                    IPlayerPrefsRepository playerPrefsRepository)
		{
			_cheatSaveGames  = cheatSaveGames;
			_sceneLoader         = sceneLoader;
			_saveGameService = saveGameService;
			_saveGameStorage = saveGameStorage;
			_playerPrefsRepository = playerPrefsRepository;
		}

		public string       LoadSaveGameValue   => " - No Save Game selected -";
		public System.Collections.Generic.List<string> LoadSaveGameChoices => _cheatSaveGames.SaveGames.Select(saveGame => saveGame.Name).ToList();
		public string       LoadSaveGameButtonLabel => "Load Save Game";

		public async void LoadSaveGame(string value, int index)
		{
			// The placeholder text counts as no selection, so clicking without picking an entry
			// does nothing.
			if (value.Equals(LoadSaveGameValue) || _loadSaveGameStarted)
				return;

			_loadSaveGameStarted = true;
			
			Logger.LogInfo($"Loading Game from Cheat Save Game: '{value}'");
			
			FabricEventManager.PostEvent(FabricEventName.UI_Main_S_Start);
			// The index lines up with LoadSaveGameChoices, which is built from SaveGames in the
			// same order. The storage call is awaited before the service is switched and the scene
			// is loaded.
			await _saveGameStorage.OverrideSaveGameAsync(_cheatSaveGames.SaveGames[index].Content);
			_saveGameService.EnabledLoadFromSaveGame();
			
			_sceneLoader.LoadMainScene();
		}

		public string PlayerPrefsValues
		{
			get
			{
				var sb = new StringBuilder();
				// Each pair is appended as "key: value", with AppendNewLineIfNotEmpty called
				// before it.
				foreach ((string key, string value) in _playerPrefsRepository.GetAllValues())
				{
					sb.AppendNewLineIfNotEmpty()
					  .Append($"{key}: {value}");
				}

				return sb.ToString();
			}
		}
	}
}
