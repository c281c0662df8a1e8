/*
 * Wraps one Agent for display in a selection row. The name is read directly, and the status text
 * and perk icon models come from calls on the agent. Select runs an optional callback that the
 * owner passes in when it creates the row.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.Perks;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Game.UI.Agents;
using RALVALOR.Game.UI.Icons.Perks;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.SelectAgent
{
    [UsedImplicitly]
    public class SelectAgentRowViewModel
    {
        private readonly IPerkService _perkService;
        private readonly Agent _agent;
        private readonly Action _selectAction;

        public SelectAgentRowViewModel(
            IPerkService perkService,
            Agent agent,
            Action selectAction = null)
        {
            _perkService = perkService;
            _agent = agent;
            _selectAction = selectAction;
        }

        public string Name => _agent.Name;
        /// <summary>
        /// The label this feeds shows the agent's status stream, not a fixed building name.
        /// </summary>
        public IObservable<string> AssignedBuilding => _agent.GetStatus();

        public IObservable<IEnumerable<PerkIconViewModel>> PerkViewModels => _agent.GetPerkViewModels(_perkService);

        /// <summary>
        /// When no callback was given, a click does nothing, not even the click sound. The
        /// replaced-agent row in SelectAgentViewModel is built this way, so it is display-only.
        /// </summary>
        public void Select()
        {
            if (_selectAction != null)
            {
                FabricEventManager.PostEvent(FabricEventName.PlayMenuEmployeeClick);
                _selectAction();
            }
        }
    }
}
