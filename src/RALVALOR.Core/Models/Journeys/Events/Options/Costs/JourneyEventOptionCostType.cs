namespace RALVALOR.Core.Models.Journeys.Events.Options.Costs
{
    public enum JourneyEventOptionCostType
    {
        /// <summary>
        /// The amount of the resource from the inventory.
        /// </summary>
        Resource,
        /// <summary>
        /// One of the journey items in the inventory, drawn when the event comes.
        /// </summary>
        LoseRandomJourneyItem
    }
}
