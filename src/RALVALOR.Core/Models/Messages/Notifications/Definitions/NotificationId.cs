namespace RALVALOR.Core.Models.Messages.Notifications.Definitions
{
    public enum NotificationId
    {

    }
}
