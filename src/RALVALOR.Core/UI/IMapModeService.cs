using System;

namespace RALVALOR.Core.UI
{
    public interface IMapModeService
    {
        bool IsEnabled(MapMode mapMode);
        void ToggleMapMode(MapMode mapMode);
        void DisableMapMode(MapMode mapMode);

        /// <summary>
        /// Whether the map mode is on, now and on every change.
        /// </summary>
        IObservable<bool> OnToggledAsObservable(MapMode mapMode);
    }
}
