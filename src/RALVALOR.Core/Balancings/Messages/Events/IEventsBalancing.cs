namespace RALVALOR.Core.Balancings.Messages.Events
{
    public interface IEventsBalancing
    {
    }
}
