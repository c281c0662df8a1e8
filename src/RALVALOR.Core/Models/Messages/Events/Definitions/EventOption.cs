namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    public class EventOption
    {
    }
}
