using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;

namespace RALVALOR.Core.Models.UI
{
    /// <summary>
    /// The keys of the notifications' texts, in the HUD's table.
    /// </summary>
    public static class NotificationLocaKeys
    {
        public static LocaKey Of(NotificationId id, string part)
        {
            return new LocaKey(TableReferenceId.Hud, $"notification.{id}.{part}");
        }
    }
}
