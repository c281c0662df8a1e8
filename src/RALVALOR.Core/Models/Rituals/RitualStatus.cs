/*
 * The steps of a ritual, in the order Ritual's Tick moves through them.
 */
namespace RALVALOR.Core.Models.Rituals
{
    public enum RitualStatus
    {
        Ready,
        ForWhichAttendeesAreBeingRequested,
        Ongoing,
        Ending,
    }
}
