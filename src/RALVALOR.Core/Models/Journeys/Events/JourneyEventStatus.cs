namespace RALVALOR.Core.Models.Journeys.Events
{
    public enum JourneyEventStatus
    {
        /// <summary>
        /// The player picks one of the event's options.
        /// </summary>
        ChoosingOption,
        /// <summary>
        /// The outcome is shown; the player decides whether the journey goes on.
        /// </summary>
        ChoosingContinueOrReturn,
        Passed
    }
}
