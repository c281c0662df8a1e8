namespace RALVALOR.Core.Models.Game
{
    /// <summary>
    /// What a run achieved, as the result window shows it.
    /// </summary>
    public class GameStats
    {
        public GameStats(int daysSurvived, int totalNumberOfAgents, int agentsSurvived, int numberOfBuildingUpgrades,
            int resourcesProduced)
        {
            DaysSurvived = daysSurvived;
            TotalNumberOfAgents = totalNumberOfAgents;
            AgentsSurvived = agentsSurvived;
            NumberOfBuildingUpgrades = numberOfBuildingUpgrades;
            ResourcesProduced = resourcesProduced;
        }

        public int DaysSurvived { get; }

        public int TotalNumberOfAgents { get; }

        public int AgentsSurvived { get; }

        public int NumberOfBuildingUpgrades { get; }

        public int ResourcesProduced { get; }

        /// <summary>
        /// The sum of the stats: each day, agent, survivor, upgrade and produced resource counts one point.
        /// </summary>
        public int Score => DaysSurvived + TotalNumberOfAgents + AgentsSurvived + NumberOfBuildingUpgrades + ResourcesProduced;
    }
}
