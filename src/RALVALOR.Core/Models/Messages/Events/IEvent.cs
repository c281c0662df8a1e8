namespace RALVALOR.Core.Models.Messages.Events
{
    public interface IEvent
    {
    }
}
