using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    /// <summary>
    /// The option slots of the event window, in their order.
    /// </summary>
    public enum EventOption
    {
        A,
        B,
        C
    }

    public static class EventOptionExtensions
    {
        public static LocaKey ToCaptionLocaKey(this EventOption option, EventId eventId)
        {
            return eventId.ToLocaKey($"option.{option}");
        }
    }
}
