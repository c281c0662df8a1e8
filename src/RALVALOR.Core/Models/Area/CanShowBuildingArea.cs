using System;
using UniRx;

namespace RALVALOR.Core.Models.Area
{
    public class CanShowBuildingArea : ICanShowBuildingArea
    {
        private readonly ReactiveProperty<bool> _shown = new(false);

        /// <summary>
        /// Whether the tile shows as part of an area; the <see cref="BuildingAreaService"/> sets it.
        /// </summary>
        public bool Shown
        {
            get => _shown.Value;
            set => _shown.Value = value;
        }

        public IObservable<bool> OnStatusChangedAsObservable()
        {
            return _shown;
        }
    }
}
