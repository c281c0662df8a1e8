using System;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using UniRx;

namespace RALVALOR.Core.Models.Messages.Notifications
{
    public interface INotificationService
    {
        IReadOnlyReactiveCollection<INotification> ActiveNotifications { get; }

        /// <summary>
        /// Shows the notification of the id, with what its texts refer to and what a click on it does (if anything).
        /// </summary>
        INotification Add(NotificationId id, object context, Action clickAction = null);

        void Remove(INotification notification);
    }
}
