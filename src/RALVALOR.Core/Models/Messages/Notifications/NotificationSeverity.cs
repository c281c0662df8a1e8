namespace RALVALOR.Core.Models.Messages.Notifications
{
    public class NotificationSeverity
    {
    }
}
