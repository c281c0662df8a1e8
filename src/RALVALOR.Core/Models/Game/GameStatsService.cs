using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Game
{
    /// <summary>
    /// Counts what the run achieves once it is under way (from its first tick on, so that neither the start nor a
    /// restored save counts): the members the tribe lost, and every amount that came into an account.
    /// </summary>
    public class GameStatsService : IGameStatsService, IPersistentService, ITimeDependent
    {
        private readonly ITickService _tickService;
        private readonly IAgentService _agentService;
        private readonly IBuildingUpgradeService _buildingUpgradeService;
        private bool _running;
        private int _agentsLost;
        private float _resourcesProduced;

        public GameStatsService(ITickService tickService, IAgentService agentService,
            IBuildingUpgradeService buildingUpgradeService, IResourceAccountService resourceAccountService)
        {
            _tickService = tickService;
            _agentService = agentService;
            _buildingUpgradeService = buildingUpgradeService;
            agentService.AliveAgents.ObserveRemove().Where(_ => _running).Subscribe(_ => _agentsLost++);
            foreach (QuadrantId quadrantId in Enums.GetValues<QuadrantId>())
            {
                foreach (ResourceType type in Enums.GetValues<ResourceType>())
                {
                    resourceAccountService.GetAccount(quadrantId).OnChangedAsObservable(type).Pairwise()
                        .Where(pair => _running && pair.Current > pair.Previous)
                        .Subscribe(pair => _resourcesProduced += pair.Current - pair.Previous);
                }
            }
        }

        /// <summary>
        /// The stats of the run so far; the days survived are the days that have passed in full, the members the
        /// living and the lost ones, the upgrades every unlock of one.
        /// </summary>
        public GameStats GameStats => new(
            _tickService.Tick.Round / Tick.RoundsPerDay,
            _agentService.AliveAgents.Count + _agentsLost,
            _agentService.AliveAgents.Count,
            _buildingUpgradeService.Upgrades.Sum(upgrade => upgrade.TimesUnlocked),
            (int)_resourcesProduced);

        public void DoTick(Tick tick)
        {
            _running = true;
        }

        public void WriteTo(GameData gameData)
        {
            gameData.run.agentsLost = _agentsLost;
            gameData.run.resourcesProduced = _resourcesProduced;
        }

        public void ReadFrom(GameData gameData)
        {
            _agentsLost = gameData.run.agentsLost;
            _resourcesProduced = gameData.run.resourcesProduced;
        }
    }
}
