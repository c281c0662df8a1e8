using System;
using RALVALOR.Core.Time;

namespace RALVALOR.Core.Models.Game
{
    public class GameStatsService : IGameStatsService
    {
        private readonly ITickService _tickService;

        public GameStatsService(ITickService tickService)
        {
            _tickService = tickService;
        }

        /// <summary>
        /// The stats of the run so far; the days survived are the days that have passed in full.
        /// </summary>
        public GameStats GameStats => new(
            _tickService.Tick.Round / Tick.RoundsPerDay,
            TotalNumberOfAgents,
            AgentsSurvived,
            NumberOfBuildingUpgrades,
            ResourcesProduced);

        private static int TotalNumberOfAgents =>
            throw new NotImplementedException("waits for: the count of agents the tribe had in the run (issue 11)");

        private static int AgentsSurvived =>
            throw new NotImplementedException("waits for: the count of living agents (issue 11)");

        private static int NumberOfBuildingUpgrades =>
            throw new NotImplementedException("waits for: the count of unlocked building upgrades (issue 12)");

        private static int ResourcesProduced =>
            throw new NotImplementedException("waits for: the total of resources produced in the run (issue 12)");
    }
}
