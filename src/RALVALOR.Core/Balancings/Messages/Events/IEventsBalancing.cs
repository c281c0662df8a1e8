namespace RALVALOR.Core.Balancings.Messages.Events
{
    /// <summary>
    /// The numbers the events are balanced by (their members come with the events' model).
    /// </summary>
    public interface IEventsBalancing
    {
    }
}
