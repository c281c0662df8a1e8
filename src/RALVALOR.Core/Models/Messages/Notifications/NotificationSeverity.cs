/*
 * How urgent a notification is, from information up to critical.
 */
namespace RALVALOR.Core.Models.Messages.Notifications
{
    public enum NotificationSeverity
    {
        Info,
        Warning,
        Critical
    }
}
