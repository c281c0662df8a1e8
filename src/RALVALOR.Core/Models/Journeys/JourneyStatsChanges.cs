namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// How much a part of a journey changed the explorers' fear and discontent and the food and wood they carry.
    /// </summary>
    public class JourneyStatsChanges
    {
        public static readonly JourneyStatsChanges None = new(0f, 0f, 0, 0);

        public JourneyStatsChanges(float fearChange, float discontentChange, int foodChange, int woodChange)
        {
            FearChange = fearChange;
            DiscontentChange = discontentChange;
            FoodChange = foodChange;
            WoodChange = woodChange;
        }

        public float FearChange { get; }

        public float DiscontentChange { get; }

        public int FoodChange { get; }

        public int WoodChange { get; }

        public JourneyStatsChanges Plus(JourneyStatsChanges other)
        {
            return new JourneyStatsChanges(FearChange + other.FearChange, DiscontentChange + other.DiscontentChange,
                FoodChange + other.FoodChange, WoodChange + other.WoodChange);
        }
    }
}
