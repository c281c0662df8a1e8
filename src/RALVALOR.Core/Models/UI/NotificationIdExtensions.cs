using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;

namespace RALVALOR.Core.Models.UI
{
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
