/*
 * The player's answer after an event's outcome; NotChosenYet is the default.
 */
namespace RALVALOR.Core.Models.Journeys.Events
{
    public enum JourneyEventContinueOrReturnStatus
    {
        NotChosenYet,
        ContinueChosen,
        ReturnChosen,
        KeepOnReturningChosen,
        AcknowledgeAllDiedChosen,
    }
}
