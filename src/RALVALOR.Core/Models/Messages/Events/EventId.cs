namespace RALVALOR.Core.Models.Messages.Events
{
    public class EventId
    {
    }
}
