namespace RALVALOR.Core.Models.Messages.Notifications.Definitions
{
    public interface INotificationDefinition
    {
    }
}
