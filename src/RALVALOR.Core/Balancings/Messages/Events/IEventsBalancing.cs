namespace RALVALOR.Core.Balancings.Messages.Events
{
    /// <summary>
    /// The numbers the events are balanced by.
    /// </summary>
    public interface IEventsBalancing
    {
        /// <summary>
        /// Every this many days a weighted event is drawn.
        /// </summary>
        int DaysBetweenWeightedEvents { get; }
    }
}
