/*
 * Orders the heads-up display bars and lets other UI elements be placed at fixed depths relative
 * to them. Initialize puts the main control bar in front, then places the time, speed and
 * resources bars each directly in front of it. After that the sibling order runs from main, to
 * resources, to speed, to time, with time frontmost. The elements registered to go behind
 * everything are sent back again after this reordering.
 */
using System.Collections.Generic;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.MainControlBar;
using RALVALOR.Game.UI.ResourcesBar;
using RALVALOR.Game.UI.SpeedControlBar;
using RALVALOR.Game.UI.TimeBar;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI
{
	public class UIZIndexController : IUIZIndexController, IInitializable
	{
		/// <summary>
		/// This keeps every element passed to PlaceBehindEverything, so Initialize can send them
		/// back again after reordering.
		/// </summary>
		private readonly IList<VisualElement> _elementsToSendBack = new List<VisualElement>();

		private readonly TimeBarController _timeBarController;
		private readonly ResourcesBarController _resourcesBarController;
		private readonly SpeedControlBarController _speedControlBarController;
		private readonly MainControlBarController _mainControlBarController;

		[Inject]
		public UIZIndexController(TimeBarController timeBarController, ResourcesBarController resourcesBarController, SpeedControlBarController speedControlBarController, MainControlBarController mainControlBarController)
		{
			_timeBarController = timeBarController;
			_resourcesBarController = resourcesBarController;
			_speedControlBarController = speedControlBarController;
			_mainControlBarController = mainControlBarController;
		}

		public void Initialize()
		{
			_mainControlBarController.Root.BringToFront();
			_timeBarController.Root.PlaceInFront(_mainControlBarController.Root);
			_speedControlBarController.Root.PlaceInFront(_mainControlBarController.Root);
			_resourcesBarController.Root.PlaceInFront(_mainControlBarController.Root);
			
			_elementsToSendBack.ForEach(element => element.SendToBack());
		}

		public void PlaceBehindHeadsUpDisplay(VisualElement element)
		{
			// This lands directly behind the main control bar, which puts the element behind all
			// four bars.
			element.PlaceBehind(_mainControlBarController.Root);
		}
		
		public void PlaceBehindTimeAndSpeed(VisualElement element)
		{
			// After Initialize this gives main, resources, the element, speed, then time. The
			// element sits in front of the main and resources bars but behind speed and time.
			element.PlaceBehind(_speedControlBarController.Root);
		}
		
		public void PlaceBehindResources(VisualElement element)
		{
			element.PlaceBehind(_resourcesBarController.Root);
		}
		
		public void PlaceBehindEverything(VisualElement element)
		{
			// The element is recorded as well as sent back, so it ends up at the back even if this
			// runs before Initialize.
			_elementsToSendBack.Add(element);
			element.SendToBack();
		}
	}
}
