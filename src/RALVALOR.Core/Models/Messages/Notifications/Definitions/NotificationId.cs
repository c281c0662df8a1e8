using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.UI;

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
            return NotificationLocaKeys.Of(value, "title");
        }

        public static LocaKey ToDescriptionLocaKey(this NotificationId value)
        {
            return NotificationLocaKeys.Of(value, "description");
        }
    }
}
