namespace RALVALOR.Core.Models.Messages.Events
{
    /// <summary>
    /// The window an event is shown in.
    /// </summary>
    public enum EventWindowSize
    {
        Small,
        Medium,
        FullScreen
    }
}
