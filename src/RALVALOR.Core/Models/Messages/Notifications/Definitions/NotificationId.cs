using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Messages.Notifications.Definitions
{
    /// <summary>
    /// The notifications the game raises; each has a definition in the data.
    /// </summary>
    public enum NotificationId
    {
    }

    public static class NotificationIdExtensions
    {
        public static LocaKey ToTitleLocaKey(this NotificationId value)
        {
            return new LocaKey(TableReferenceId.Hud, $"notification.{value}.title");
        }

        public static LocaKey ToDescriptionLocaKey(this NotificationId value)
        {
            return new LocaKey(TableReferenceId.Hud, $"notification.{value}.description");
        }
    }
}
