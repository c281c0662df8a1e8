/*
 * Exposes the notification service's active notifications to the view, projected one to one into
 * NotificationViewModel items.
 */
using RALVALOR.Game.UI.Notifications.Notification;
using RALVALOR.Core.Models.Messages.Notifications;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.Notifications
{
    public class NotificationsViewModel
    {
        /// <summary>
        /// Each read of this property builds a new projection over the service's collection.
        /// </summary>
        public IReactiveCollectionView<NotificationViewModel> Notifications =>
            _notificationService.ActiveNotifications
                .ReactiveSelect(notification => new NotificationViewModel(notification));

        private readonly INotificationService _notificationService;

        public NotificationsViewModel(INotificationService notificationService)
        {
            _notificationService = notificationService;
        }
    }
}
