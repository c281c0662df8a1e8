namespace RALVALOR.Core.Models.Journeys.Events
{
    /// <summary>
    /// What an effect of an outcome does to a journey.
    /// </summary>
    public interface IJourneyEventEffectResult
    {
        /// <summary>
        /// One line for the preview of an option.
        /// </summary>
        string ShortDescription { get; }

        JourneyStatsChanges StatsChanges { get; }

        void Apply(Journey journey);
    }
}
