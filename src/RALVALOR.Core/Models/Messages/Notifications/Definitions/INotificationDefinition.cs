/*
 * The data a notification takes from its definition: its id and its severity.
 */
namespace RALVALOR.Core.Models.Messages.Notifications.Definitions
{
    public interface INotificationDefinition
    {
        NotificationId Id { get; }

        NotificationSeverity Severity { get; }
    }
}
