using System;
using System.Linq;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Water;
using UniRx;

namespace RALVALOR.Core.Models.StayOutOfWater
{
    public class StayOutOfWaterService : IStayOutOfWaterService
    {
        private readonly Subject<(StayOutOfWaterStatus, StayOutOfWaterStatusChangeCause)> _statusChanged = new();
        private readonly ITileService _tileService;

        public StayOutOfWaterService(ITileService tileService, IWaterService waterService)
        {
            _tileService = tileService;
            waterService.OnWaterLevelChangedAsObservable().Subscribe(_ =>
            {
                if (Status != StayOutOfWaterStatus.Active)
                {
                    Change(WaterStatus, StayOutOfWaterStatusChangeCause.WaterLevelChanged);
                }
            });
        }

        public StayOutOfWaterStatus Status { get; private set; } = StayOutOfWaterStatus.Warning;

        public PerkType PerkType => throw new NotImplementedException("waits for: the perk type of the stay-out-of-water order (issue 13)");

        private StayOutOfWaterStatus WaterStatus => _tileService.Tiles.Any(tile => tile.TileWater.WaterLevel >= WaterLevel.Underwater)
            ? StayOutOfWaterStatus.Danger
            : StayOutOfWaterStatus.Warning;

        public void Toggle()
        {
            Change(Status == StayOutOfWaterStatus.Active ? WaterStatus : StayOutOfWaterStatus.Active, StayOutOfWaterStatusChangeCause.Toggled);
        }

        public IObservable<(StayOutOfWaterStatus Status, StayOutOfWaterStatusChangeCause Cause)> OnStayOutOfWaterStatusChangedAsObservable()
        {
            return _statusChanged;
        }

        private void Change(StayOutOfWaterStatus status, StayOutOfWaterStatusChangeCause cause)
        {
            if (Status == status)
            {
                return;
            }

            Status = status;
            _statusChanged.OnNext((status, cause));
        }
    }
}
