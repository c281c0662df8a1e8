/*
 * Controls the expanded state of the map modes panel. ClosedClassName maps each Expanded value to
 * ("closed", !expanded). Toggle collapses the panel when it is expanded and expands it otherwise,
 * posting the matching menu sound. GetMapModeViewModel creates a new view model for each mode, all
 * sharing the same map mode service.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.UI;
using UniRx;

namespace RALVALOR.Game.UI.MapModes
{
	public class MapModesViewModel
	{
		private readonly ExpandCollapseSubController _expandCollapseSubController;
		private readonly IMapModeService             _mapModeService;

		public MapModesViewModel(IMapModeService mapModeService, ExpandCollapseSubController expandCollapseSubController)
		{
			_expandCollapseSubController = expandCollapseSubController;
			_mapModeService              = mapModeService;
		}

		public IObservable<Tuple<string, bool>> ClosedClassName => _expandCollapseSubController.Expanded
		                                                                                       .Select(expanded => Tuple.Create("closed", !expanded));

		public void Toggle()
		{
			// The early return after collapsing makes sure only one of the two branches runs per
			// click.
			if (_expandCollapseSubController.Expanded.Value)
			{
				FabricEventManager.PostEvent(FabricEventName.UI_Mainmenu_Off);
				_expandCollapseSubController.Collapse();
				return;
			}

			FabricEventManager.PostEvent(FabricEventName.UI_Mainmenu_On);
			_expandCollapseSubController.Expand();
		}

		public MapModeViewModel GetMapModeViewModel(MapMode mapMode) => new(mapMode, _mapModeService);
	}
}
