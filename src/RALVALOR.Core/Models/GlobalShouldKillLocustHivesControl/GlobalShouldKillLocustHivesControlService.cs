/*
 * Holds one switch that tells every IShouldKillLocustHivesBuilding whether to destroy locust
 * hives, and saves that switch. The status starts as Disable. Toggle flips the status and then
 * pushes the new value to each such building that exists at that moment. This service does not set
 * buildings that are added afterwards.
 */
using System;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Persistence;
using UniRx;

namespace RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl
{
    public class GlobalShouldKillLocustHivesControlService : IGlobalShouldKillLocustHivesControlService,
        IPersistentService
    {
        private readonly IBuildingService _buildingService;
        private readonly ReactiveProperty<GlobalShouldKillLocustHivesControlStatus> _status =
            new(GlobalShouldKillLocustHivesControlStatus.Disable);

        public GlobalShouldKillLocustHivesControlService(IBuildingService buildingService)
        {
            _buildingService = buildingService;
        }

        public GlobalShouldKillLocustHivesControlStatus Status => _status.Value;

        public void Toggle()
        {
            _status.Value = Status == GlobalShouldKillLocustHivesControlStatus.Enable
                ? GlobalShouldKillLocustHivesControlStatus.Disable
                : GlobalShouldKillLocustHivesControlStatus.Enable;
            foreach (IShouldKillLocustHivesBuilding building in _buildingService
                         .GetBuildingsOfType<IShouldKillLocustHivesBuilding>())
            {
                building.ShouldKillLocustHives = Status == GlobalShouldKillLocustHivesControlStatus.Enable;
            }
        }

        public IObservable<GlobalShouldKillLocustHivesControlStatus> OnStatusChangedAsObservable()
        {
            return _status;
        }

        public void WriteTo(GameData gameData)
        {
            gameData.buildings.killLocustHivesControl = Status;
        }

        public void ReadFrom(GameData gameData)
        {
            // Loading goes through Toggle so that the buildings get the saved value too. When the
            // saved value matches the current status, nothing is pushed and the buildings keep
            // their own values.
            if (gameData.buildings.killLocustHivesControl != Status)
            {
                Toggle();
            }
        }
    }
}
