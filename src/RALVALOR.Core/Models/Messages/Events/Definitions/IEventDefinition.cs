namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    public interface IEventDefinition
    {
    }
}
