using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.UI
{
    /// <summary>
    /// Which overlays the map shows; each is switched on and off on its own.
    /// </summary>
    public class MapModeService : IMapModeService
    {
        private readonly Dictionary<MapMode, ReactiveProperty<bool>> _enabled =
            Enums.GetValues<MapMode>().ToDictionary(mapMode => mapMode, _ => new ReactiveProperty<bool>(false));

        public bool IsEnabled(MapMode mapMode) => _enabled[mapMode].Value;

        public void ToggleMapMode(MapMode mapMode) => _enabled[mapMode].Value = !_enabled[mapMode].Value;

        public void DisableMapMode(MapMode mapMode) => _enabled[mapMode].Value = false;

        public IObservable<bool> OnToggledAsObservable(MapMode mapMode) => _enabled[mapMode];
    }
}
