/*
 * Switches every fire building on or off together and keeps the switch in the save. Toggle first
 * flips the reactive status and then sets each fire from the new status. When the status is
 * Enabled, a fire is lit only if it can be activated, so a fire that cannot burn stays off.
 * Loading sets only the status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Persistence;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.GlobalFireControl
{
    public class GlobalFireControlService : IGlobalFireControlService, IPersistentService
    {
        private readonly IBuildingService _buildingService;
        /// <summary>
        /// The status starts as Enabled. Because the reactive property replays its value, each
        /// subscriber gets the current status first.
        /// </summary>
        private readonly ReactiveProperty<GlobalFireControlStatus> _status = new(GlobalFireControlStatus.Enabled);

        public GlobalFireControlService(IBuildingService buildingService)
        {
            _buildingService = buildingService;
        }

        public GlobalFireControlStatus Status => _status.Value;

        public KeyCode Hotkey => KeyCode.F;

        /// <summary>
        /// Going from Enabled to Disabled is always allowed. Going back needs a fire that can be
        /// activated; without one, Toggle returns and nothing changes.
        /// </summary>
        public bool CanBeToggled => Status == GlobalFireControlStatus.Enabled ||
                                    Fires.Any(fire => fire.Activatable.CanBeActivated);

        public void Toggle()
        {
            if (!CanBeToggled)
            {
                return;
            }

            _status.Value = Status == GlobalFireControlStatus.Enabled
                ? GlobalFireControlStatus.Disabled
                : GlobalFireControlStatus.Enabled;
            foreach (FireBuilding fire in Fires)
            {
                // This reads the status just set above. After a switch to Disabled, every fire is
                // set inactive.
                fire.Activatable.SetActive(Status == GlobalFireControlStatus.Enabled && fire.Activatable.CanBeActivated);
            }
        }

        public IObservable<GlobalFireControlStatus> OnStatusChangedAsObservable()
        {
            return _status;
        }

        public void WriteTo(GameData gameData)
        {
            gameData.buildings.fireControl = Status;
        }

        /// <summary>
        /// The fires come back with their own states.
        /// </summary>
        public void ReadFrom(GameData gameData)
        {
            // Unlike Toggle, this does not touch the fires, so the status and the fires can differ
            // until the next toggle.
            _status.Value = gameData.buildings.fireControl;
        }

        private IEnumerable<FireBuilding> Fires => _buildingService.GetBuildingsOfType<FireBuilding>();
    }
}
