/*
 * Holds the disaster type and the services handed in by the controller, and gives each
 * type-specific view model just the services it takes. TypeClassName and TypeClassNamesToRemove
 * produce kebab-case class names with the same conversion, so the removed set always covers the
 * added name. Every sub view model property builds a new instance on each read.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.AgentBehaviour.StopAgentInteractions;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Death;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.StayOutOfWater;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.DisasterPanelController.Cataclysm;
using RALVALOR.Game.UI.DisasterPanelController.Eclipse;
using RALVALOR.Game.UI.DisasterPanelController.Flood;
using RALVALOR.Game.UI.DisasterPanelController.Locust;
using RALVALOR.Game.UI.DisasterPanelController.Plague;

namespace RALVALOR.Game.UI.DisasterPanelController
{
    public class DisasterPanelViewModel
    {
        private readonly DisasterType _disasterType;
        private readonly IDisasterService _disasterService;
        private readonly ILocustHiveService _locustHiveService;
        private readonly IGlobalShouldKillLocustHivesControlService _globalShouldKillLocustHivesControlService;
        private readonly IAgentStatsService _agentStatsService;
        private readonly IAgentService _agentService;
        private readonly IStayOutOfWaterService _stayOutOfWaterService;
        private readonly IDeathService _deathService;
        private readonly IEclipseRitualService _eclipseRitualService;
        private readonly IStopInteractionsService _stopInteractionsService;
        private readonly IMonumentService _monumentService;

        /// <summary>
        /// Only stores references; no subscription or other work starts until a sub view model
        /// property is read.
        /// </summary>
        public DisasterPanelViewModel(DisasterType disasterType, IDisasterService disasterService,
            ILocustHiveService locustHiveService, IGlobalShouldKillLocustHivesControlService globalShouldKillLocustHivesControlService,
            IAgentStatsService agentStatsService, IAgentService agentService,
            IStayOutOfWaterService stayOutOfWaterService, IDeathService deathService, 
            IEclipseRitualService eclipseRitualService,  IStopInteractionsService stopInteractionsService,
            IMonumentService monumentService)
        {
            _disasterType = disasterType;
            _disasterService = disasterService;
            _locustHiveService = locustHiveService;
            _globalShouldKillLocustHivesControlService = globalShouldKillLocustHivesControlService;
            _agentStatsService = agentStatsService;
            _agentService = agentService;
            _stayOutOfWaterService = stayOutOfWaterService;
            _deathService = deathService;
            _eclipseRitualService = eclipseRitualService;
            _stopInteractionsService = stopInteractionsService;
            _monumentService = monumentService;
        }

        public string TypeClassName => _disasterType.ToKebabCase();

        /// <summary>
        /// One name per enum value, including types without a panel, rebuilt lazily on each read.
        /// </summary>
        public IEnumerable<string> TypeClassNamesToRemove => Enums.GetValues<DisasterType>().Select(type => type.ToKebabCase());

        public DisasterType DisasterType => _disasterType;

        /// <summary>
        /// A fresh locust view model on every read; a caller that needs one shared instance must
        /// keep the result itself.
        /// </summary>
        public LocustDisasterViewModel LocustDisasterViewModel => new(_disasterService, _locustHiveService,
            _globalShouldKillLocustHivesControlService);

        public FloodDisasterViewModel FloodDisasterViewModel => new(_disasterService, _agentStatsService,
                _agentService, _stayOutOfWaterService, _deathService);

        /// <summary>
        /// Unlike the locust, flood and plague view models, this one is not given the disaster
        /// service.
        /// </summary>
        public EclipseDisasterViewModel EclipseDisasterViewModel =>
            new(_agentStatsService, _agentService, _eclipseRitualService);

        public PlagueDisasterViewModel PlagueDisasterViewModel =>
            new(_disasterService, _agentStatsService, _agentService,  _stopInteractionsService);

        /// <summary>
        /// The only sub view model that receives the monument service.
        /// </summary>
        public CataclysmDisasterViewModel CataclysmDisasterViewModel =>
            new(_monumentService, _agentService, _agentStatsService);
    }
}
