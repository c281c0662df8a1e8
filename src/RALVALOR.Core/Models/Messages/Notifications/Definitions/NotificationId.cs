using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.UI;

namespace RALVALOR.Core.Models.Messages.Notifications.Definitions
{
    /// <summary>
    /// The notifications the game raises; each has a definition in the data.
    /// </summary>
    public enum NotificationId
    {
        /// <summary>
        /// A disaster has come (its context is the disaster's type); it goes when the disaster ends.
        /// </summary>
        DisasterTriggered,

        /// <summary>
        /// Locust hives have spawned (its context is their number): a click selects the next hive; it goes when
        /// no hive is left.
        /// </summary>
        LocustHivesSpawned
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
