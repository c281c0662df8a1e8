/*
 * Opens and closes the main menu cheat window. Open does nothing when cheats are disabled or the
 * window already exists; otherwise it plays a sound, creates the UI element and records the
 * creation time. OnUiElementCreated binds the view to a view model built from the injected save
 * and scene services and brings the window to the front. Escape is handled only while the window
 * exists, and it plays a sound and destroys the window.
 */
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Users;
using RALVALOR.Core.Util;
using RALVALOR.Game.Cheats;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.MainMenuCheatWindow
{
	public class MainMenuCheatWindowController : Controller, IEscapeKeyHandlingController
	{
		[Inject] private CheatSaveGames          _cheatSaveGames = null!;
		[Inject] private ISceneLoader            _sceneLoader        = null!;
		[Inject] private ISaveGameService        _saveGameService = null!;
		[Inject] private ISaveGameStorage        _saveGameStorage = null!;
		[Inject] private IPlayerPrefsRepository _playerPrefsRepository = null!;
		
		protected override void OnUiElementCreated()
		{
			// The binding is tied to the lifetime of the UI document's game object.
			Root.As<MainMenuCheatWindowView>()
			    .Bind(new MainMenuCheatWindowViewModel(_cheatSaveGames, _sceneLoader, _saveGameService, _saveGameStorage, _playerPrefsRepository))
			    .AddTo(UIDocumentGameObject);

			Root.BringToFront();
		}
		
		public void Open()
		{
			if (!GameSettings.CheatsEnabled)
				return;
			
			if (UIDocumentGameObject != null)
				return;
			
			FabricEventManager.PostEvent(FabricEventName.UI_Mainmenu_On);
			CreateUiElementInstance();
			this.SetCreationTime();
		}

		public bool CanHandleEscape => UIDocumentGameObject != null;

		public void HandleEscape()
		{
			FabricEventManager.PostEvent(FabricEventName.UI_Mainmenu_Off);
			DestroyUiElementInstance();
		}

		public float CreationTime { get; set; }
	}
}
