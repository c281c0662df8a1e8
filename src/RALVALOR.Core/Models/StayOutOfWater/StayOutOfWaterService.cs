/*
 * Tracks the player's stay-out-of-water order and, while no order is given, whether any tile is
 * under water. Each real change of status is published together with its cause. Only whether the
 * order is active is saved; the water status is worked out again from the tiles on load. Until the
 * water level first changes or a save is read, the status is Warning whatever the tiles hold.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Persistence;
using UniRx;

namespace RALVALOR.Core.Models.StayOutOfWater
{
    public class StayOutOfWaterService : IStayOutOfWaterService, IPersistentService
    {
        private readonly Subject<(StayOutOfWaterStatus, StayOutOfWaterStatusChangeCause)> _statusChanged = new();
        private readonly ITileService _tileService;

        public StayOutOfWaterService(ITileService tileService, IWaterService waterService)
        {
            _tileService = tileService;
            // Water changes are ignored while the order is active, so an active order stays until
            // it is toggled off.
            waterService.OnWaterLevelChangedAsObservable().Subscribe(_ =>
            {
                if (Status != StayOutOfWaterStatus.Active)
                {
                    Change(WaterStatus, StayOutOfWaterStatusChangeCause.WaterLevelChanged);
                }
            });
        }

        public StayOutOfWaterStatus Status { get; private set; } = StayOutOfWaterStatus.Warning;

        public PerkType PerkType => PerkType.StayOutOfWater;

        /// <summary>
        /// Danger as soon as one tile is at or above the underwater level; Warning otherwise,
        /// including when there are no tiles.
        /// </summary>
        private StayOutOfWaterStatus WaterStatus => _tileService.Tiles.Any(tile => tile.TileWater.WaterLevel >= WaterLevel.Underwater)
            ? StayOutOfWaterStatus.Danger
            : StayOutOfWaterStatus.Warning;

        public void Toggle()
        {
            // Lifting the order falls back to the water status as it is now, not to the status
            // from before the order.
            Change(Status == StayOutOfWaterStatus.Active ? WaterStatus : StayOutOfWaterStatus.Active, StayOutOfWaterStatusChangeCause.Toggled);
        }

        public IObservable<(StayOutOfWaterStatus Status, StayOutOfWaterStatusChangeCause Cause)> OnStayOutOfWaterStatusChangedAsObservable()
        {
            return _statusChanged;
        }

        public void WriteTo(GameData gameData)
        {
            gameData.map.stayOutOfWater = Status == StayOutOfWaterStatus.Active;
        }

        public void ReadFrom(GameData gameData)
        {
            // Loading reports the cause Toggled, so PlayStayOutOfWaterSound returns false for a
            // status set from a save.
            Change(gameData.map.stayOutOfWater ? StayOutOfWaterStatus.Active : WaterStatus, StayOutOfWaterStatusChangeCause.Toggled);
        }

        private void Change(StayOutOfWaterStatus status, StayOutOfWaterStatusChangeCause cause)
        {
            // Setting the current status again publishes nothing, so subscribers only ever see
            // real transitions.
            if (Status == status)
            {
                return;
            }

            Status = status;
            _statusChanged.OnNext((status, cause));
        }
    }
}
