/*
 * Handles main-menu keys. Escape goes to the newest controller that can handle it. Two presses of
 * Y within half a second open the cheat window.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Game.UI;
using RALVALOR.Game.UI.MainMenuCheatWindow;
using UnityEngine;

namespace RALVALOR.Game
{
	public class MainMenuInputManager : InputManager
	{
		[Zenject.Inject]
		private MainMenuCheatWindowController _mainMenuCheatWindowController;
		
		[Zenject.Inject]
		private IList<IEscapeKeyHandlingController> _escapeKeyHandlingControllers;

		private void Update()
		{
			if (!Input.anyKeyDown)
			{
				return;
			}
			
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Ties on CreationTime keep list order, since OrderByDescending is stable. If no
				// controller can handle Escape, the press is ignored.
				var prioritizedController = _escapeKeyHandlingControllers
					.Where(controller =>
					{
						return controller.CanHandleEscape;
					})
					.OrderByDescending(controller =>
					{
						return controller.CreationTime;
					})
					.FirstOrDefault();
				
				prioritizedController?.HandleEscape();
			}
			
			if (Input.GetKeyDown(KeyCode.Y))
			{
				// The stored Y time is still the previous press, because the base class records
				// the current one in LateUpdate after this Update.
				if (GetTimeSinceLastPressed(KeyCode.Y) < 0.5f)
				{
					_mainMenuCheatWindowController.Open();
				}
			}
		}

		protected override KeyCode[] RecordTimingsFor { get; } = {
			KeyCode.Y
		};
	}
}
