/*
 * Reads game keyboard and mouse input every frame. Each Update first reports the world position
 * under the cursor to the position service. If a key or button went down, it then walks a fixed
 * priority chain: cheats, game speed, night horn and fire control, selection cycling, quadrant
 * focus, Escape or right-click dismissal, and finally UI element and map mode toggles. Most
 * branches return once they act, so one press usually triggers a single action, but the last two
 * loops can toggle several items. Double-stroke UI keys use press times that the base class
 * records after Update.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Models.GlobalFireControl;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.Quadrants.Focusing;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Game.Camera;
using RALVALOR.Game.Cheats;
using RALVALOR.Game.UI;
using RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game
{
	public class GameInputManager : InputManager
	{
		[Inject]
		private ICameraController _cameraController;
	
		[Inject]
		private ITickService _tickService;

		[Inject]
		private IMapModeService _mapModeService;
		
		[Inject]
		private IPositionService _positionService;
		
		[Inject]
		private IUIElementService _uiElementService;
		
		[Inject]
		private INightHornService _nightHornService;

		[Inject]
		private IGlobalFireControlService _globalFireControlService;

		[Inject]
		private ICheatService _cheatService;

		[Inject]
		private IList<IUiElementEscapeKeyHandlingController> _escapeKeyHandlingControllers;
		
		[Inject]
		private IConfirmationDialogFactory _confirmationDialogFactory;

		[Inject]
		private ISelectedBuildingService _selectedBuildingService;
		[Inject]
		private ISelectedAgentService _selectedAgentService;
		
		[Inject]
		private ISelectedCaravanService _selectedCaravanService;

		[Inject]
		private IGameService _gameService;

		[Inject] 
		private IPlaceBuildingService _placeBuildingService;

		[Inject] 
		private IQuadrantFocusService _quadrantFocusService;

		/// <summary>
		/// These flags are static, so any code can suppress right-click dismissal or every hotkey
		/// for all instances, while only this class can read them.
		/// </summary>
		public static bool RightClickDisabled { private get; set; }
		public static bool HotKeysDisabled { private get; set; }

		/// <summary>
		/// This is checked after the cheat block, so setting it to false blocks normal hotkeys but
		/// still lets cheats run.
		/// </summary>
		public bool InputEnabled { get; set; } = true;

		/// <summary>
		/// The enum values are cached once so the per-frame loops below do not enumerate them
		/// again.
		/// </summary>
		private static readonly UIElementId[] UIElementIds = Enums.GetValues<UIElementId>().ToArray(); 
		private static readonly MapMode[] MapModes = Enums.GetValues<MapMode>().ToArray();
		
		private void Update()
		{
			// Hover runs before any early return, so it keeps updating when hotkeys are disabled,
			// input is off or the game is over.
			var position = _cameraController.ScreenToWorldPoint(Input.mousePosition).ToPosition();
			_positionService.Hover(position);
			
			// anyKeyDown also covers mouse buttons, so a right click gets past this check and
			// reaches the dismissal branch.
			if (!Input.anyKeyDown)
			{
				return;
			}

			if (HotKeysDisabled)
			{
				return;
			}

			// After game over, no key is processed, cheats included.
			if (_gameService.GameStatus == GameStatus.GameOver)
			{
				return;
			}
			
			if (_cheatService.Enabled)
			{
				// A modifier key tied to the activation mode must be held. If both modifiers are
				// held, Normal wins. Only the first cheat whose key went down runs, and it
				// consumes the press.
				if (Input.GetKey(CheatActivationMode.Normal.GetAssociatedKey()))
				{
					foreach (var cheat in _cheatService.Cheats)
					{
						if (cheat.ActivationMode != CheatActivationMode.Normal)
						{
							continue;
						}
						if (Input.GetKeyDown(cheat.Key))
						{
							cheat.Execute();
							return;
						}
					}
				}
				else if (Input.GetKey(CheatActivationMode.Alternate.GetAssociatedKey()))
				{
					foreach (var cheat in _cheatService.Cheats)
					{
						if (cheat.ActivationMode != CheatActivationMode.Alternate)
						{
							continue;
						}
						if (Input.GetKeyDown(cheat.Key))
						{
							cheat.Execute();
							return;
						}
					}
				}
			}
			
			if (!InputEnabled)
			{
				return;
			}
			
			// Space, plus, minus and 1 to 3 always consume the press, even when the tick refuses
			// the change, so later branches never see these keys.
			var tick = _tickService.Tick;

			if (Input.GetKeyDown(KeyCode.Space))
			{
				if (tick.CanPauseOrResume)
				{
					FabricEventManager.PostEvent(FabricEventName.Zoom);
					tick.PauseOrResume();
				}
				return;
			}
			else if (Input.GetKeyDown(KeyCode.Plus))
			{
				// A speed step flagged as needing cheats is allowed only while cheats are enabled.
				// For example, with cheats off and the next level flagged, plus is swallowed and
				// the speed stays the same.
				if (tick.CanIncreaseSpeedLevel && (!tick.NextSpeedLevelRequiresCheats || _cheatService.Enabled))
				{
					FabricEventManager.PostEvent(FabricEventName.Zoom);
					tick.IncreaseSpeedLevel();
				}
				return;
			}
			else if (Input.GetKeyDown(KeyCode.Minus))
			{
				if (tick.CanDecreaseSpeedLevel && (!tick.PreviousSpeedLevelRequiresCheats || _cheatService.Enabled))
				{
					FabricEventManager.PostEvent(FabricEventName.Zoom);
					tick.DecreaseSpeedLevel();
				}
				return;
			}
			else if (Input.GetKeyDown(KeyCode.Alpha1))
			{
				if (tick.CanSetSpeedLevel(1))
				{
					FabricEventManager.PostEvent(FabricEventName.Zoom);
					tick.SetSpeedLevel(1);
				}
				return;
			}
			else if (Input.GetKeyDown(KeyCode.Alpha2))
			{
				if (tick.CanSetSpeedLevel(2))
				{
					FabricEventManager.PostEvent(FabricEventName.Zoom);
					tick.SetSpeedLevel(2);
				}
				return;
			}
			else if (Input.GetKeyDown(KeyCode.Alpha3))
			{
				if (tick.CanSetSpeedLevel(3))
				{
					FabricEventManager.PostEvent(FabricEventName.Zoom);
					tick.SetSpeedLevel(3);
				}
				return;
			}

			// The night horn and fire-control hotkeys are read from their services on every frame
			// instead of being fixed here.
			if (Input.GetKeyDown(_nightHornService.Hotkey))
			{
				FabricEventManager.PostEvent(FabricEventName.Zoom);
				_nightHornService.Toggle(NightHornMode.Trigger);
				return;
			}

			if (Input.GetKeyDown(_globalFireControlService.Hotkey))
			{
				FabricEventManager.PostEvent(FabricEventName.Zoom);
				_globalFireControlService.Toggle();
				return;
			}

			// Selection cycling consumes the key only when something of that kind is selected.
			// Otherwise the key falls through to the later branches.
			if (Input.GetKeyDown(_selectedBuildingService.SelectNextHotKey))
			{
				if (_selectedBuildingService.SelectedBuilding.IsPresent)
				{
					_selectedBuildingService.SelectNext();
					return;
				}
			}

			// While left Control is held, this key does not cycle buildings backwards and instead
			// goes on to the later branches.
			if (Input.GetKeyDown(_selectedBuildingService.SelectPreviousHotKey) && !Input.GetKey(KeyCode.LeftControl))
			{
				if (_selectedBuildingService.SelectedBuilding.IsPresent)
				{
					_selectedBuildingService.SelectPrevious();
					return;
				}
			}

			if (Input.GetKeyDown(_selectedAgentService.SelectNextHotKey))
			{
				if (_selectedAgentService.SelectedAgent.IsPresent)
				{
					_selectedAgentService.SelectNext();
					return;
				}
			}

			if (Input.GetKeyDown(_selectedAgentService.SelectPreviousHotKey))
			{
				if (_selectedAgentService.SelectedAgent.IsPresent)
				{
					_selectedAgentService.SelectPrevious();
					return;
				}
			}

			// Unlike buildings and agents, the caravan selection is tested against null, and
			// cycling plays the radio-button sound.
			if (Input.GetKeyDown(_selectedCaravanService.SelectNextHotKey) && _selectedCaravanService.Selected != null)
			{
				FabricEventManager.PostEvent(FabricEventName.RadioButton);
				_selectedCaravanService.SelectNext();
				return;
			}

			if (Input.GetKeyDown(_selectedCaravanService.SelectPreviousHotKey) && _selectedCaravanService.Selected != null)
			{
				FabricEventManager.PostEvent(FabricEventName.RadioButton);
				_selectedCaravanService.SelectPrevious();
				return;
			}

			if (Input.GetKeyDown(_quadrantFocusService.FocusNextHotKey) && _quadrantFocusService.FocusingPossible)
			{
				_quadrantFocusService.FocusNext();
				return;
			}

			if (Input.GetKeyDown(_quadrantFocusService.FocusPreviousHotKey) && _quadrantFocusService.FocusingPossible)
			{
				_quadrantFocusService.FocusPrevious();
				return;
			}

			// Escape and a right click (unless right click is disabled) share one dismissal path.
			if (Input.GetKeyDown(KeyCode.Escape) || (Input.GetMouseButtonDown(1) && !RightClickDisabled))
			{
				// If no placement, dialog or UI element is active, the press falls through to the
				// toggles below. Otherwise the order is: abort placement, then let the
				// confirmation dialog handle it, then close the last opened UI element.
				if (_uiElementService.AnyUiElementShown || _placeBuildingService.PlacementOngoing || _confirmationDialogFactory.CanHandleEscape)
				{
					if (_placeBuildingService.PlacementOngoing)
					{
						_placeBuildingService.Abort();
						return; // Escape handled
					}

					if (_confirmationDialogFactory.CanHandleEscape)
					{
						_confirmationDialogFactory.HandleEscape();
						return; // Escape handled
					}

					if (_uiElementService.AnyUiElementShown)
					{
						var lastId = _uiElementService.LastOpenedUiElement;
						// The controller registered for the last opened element gets the first
						// chance, and only if it can handle Escape right now. If there is none,
						// the element is hidden directly.
						var controller = _escapeKeyHandlingControllers.FirstOrDefault(controller =>
						{
							return controller.UIElementId == lastId && controller.CanHandleEscape;
						});
						if (controller != null)
						{
							FabricEventManager.PostEvent(FabricEventName.Back);
							controller.HandleEscape();
							return; // Escape handled
						}
						
						if (_uiElementService.TryHideLastUiElement())
						{
							FabricEventManager.PostEvent(FabricEventName.Back);
							return; // Escape handled
						}
					}

					// An element is shown but nothing could close it, so the press is still
					// swallowed and cannot toggle anything below.
					return;
				}
			}

			// Every UI element whose key went down is toggled, and the loop does not stop at the
			// first match.
			foreach (var id in UIElementIds)
			{
				var key = id.ToKeyCode();
				if (!key.HasValue)
				{
					continue;
				}
				if (!Input.GetKeyDown(key.Value))
				{
					continue;
				}

				if (id.RequiresDoubleKeyStroke())
				{
					// GetTimeSinceLastPressed still holds the previous press, because the base
					// class stores the new one in LateUpdate. Presses at 10.0 s and 10.3 s give
					// 0.3, so the element toggles. A first press gives float.MaxValue and is
					// skipped.
					if (GetTimeSinceLastPressed(key.Value) >= 0.5f)
					{
						continue;
					}
				}
				
				PlayMenuSound(id);
				_uiElementService.ToggleUiElement(id);
			}

			// Each map mode whose key went down is toggled, and like the loop above, several can
			// fire on one frame.
			foreach (var mapMode in MapModes)
			{
				if (!Input.GetKeyDown(mapMode.ToKeyCode()))
				{
					continue;
				}
					
				FabricEventManager.PostEvent(FabricEventName.Zoom);
				_mapModeService.ToggleMapMode(mapMode);
			}
		}

		/// <summary>
		/// Plays Back when the element is visible and about to be hidden, and Button when it is
		/// about to open. It reads visibility, so it must run before ToggleUiElement.
		/// </summary>
		private void PlayMenuSound(UIElementId uiElementId)
		{
			if (_uiElementService.IsVisible(uiElementId))
			{
				FabricEventManager.PostEvent(FabricEventName.Back);
			}
			else
			{
				FabricEventManager.PostEvent(FabricEventName.Button);
			}
		}

		/// <summary>
		/// The bound keys of double-stroke UI elements, whose press times the base class records
		/// for the check in Update.
		/// </summary>
		protected override KeyCode[] RecordTimingsFor { get; } = Enums.GetValues<UIElementId>()
			.Where(id => id.RequiresDoubleKeyStroke() && id.ToKeyCode().HasValue)
			.Select(id => id.ToKeyCode().Value)
			.ToArray();
	}
}
