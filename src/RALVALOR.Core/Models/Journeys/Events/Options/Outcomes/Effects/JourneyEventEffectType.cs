namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects
{
    public enum JourneyEventEffectType
    {
        /// <summary>
        /// The explorers' fear changes by the amount.
        /// </summary>
        Fear,
        /// <summary>
        /// The explorers' discontent changes by the amount.
        /// </summary>
        Discontent,
        /// <summary>
        /// The explorers find the amount of the resource.
        /// </summary>
        Resource,
        /// <summary>
        /// The explorers find the journey item.
        /// </summary>
        GetJourneyItem,
        /// <summary>
        /// One of the explorers dies.
        /// </summary>
        LoseRandomExplorer
    }
}
