/*
 * Exposes one map mode to its button. Name gives a function that localizes the mode's name on each
 * call. ClassName streams ("active", isOn) pairs from the map mode service. Toggle plays a
 * checkbox sound and asks the service to toggle this mode.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.UI;
using UniRx;

namespace RALVALOR.Game.UI.MapModes
{
	public class MapModeViewModel
	{
		private readonly MapMode _mapMode;
		private readonly IMapModeService             _mapModeService;

		public MapModeViewModel(MapMode mapMode, IMapModeService mapModeService)
		{
			_mapMode = mapMode;
			_mapModeService = mapModeService;
		}

		public Func<string> Name => () => _mapMode.ToNameLocaKey().Localize();

		public IObservable<Tuple<string, bool>> ClassName => _mapModeService.OnToggledAsObservable(_mapMode)
		                                                                    .Select(value => Tuple.Create("active", value));

		public void Toggle()
		{
			FabricEventManager.PostEvent(FabricEventName.UI_Checkbox_Normal);
			_mapModeService.ToggleMapMode(_mapMode);
		}
	}
}
