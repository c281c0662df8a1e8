using System;
using UniRx;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// The mark of one tile; the placement sets it from <see cref="PlaceBuildingService.StatusAt"/>.
    /// </summary>
    public class BuildingCanBePlacedIndicator : ICanShowIfBuildingCanBePlaced
    {
        private readonly ReactiveProperty<BuildingCanBePlacedStatus> _status = new(BuildingCanBePlacedStatus.None);

        public BuildingCanBePlacedStatus Status
        {
            get => _status.Value;
            set => _status.Value = value;
        }

        public IObservable<BuildingCanBePlacedStatus> OnStatusChangedAsObservable()
        {
            return _status;
        }
    }
}
