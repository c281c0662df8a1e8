namespace RALVALOR.Core.Models.Messages.Notifications.Definitions
{
    public class NotificationDefinitions
    {
    }
}
