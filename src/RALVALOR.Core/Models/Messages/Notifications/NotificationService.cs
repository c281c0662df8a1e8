/*
 * Keeps the notifications shown now: Add builds one from the definition matching the id and
 * appends it to the observable collection, and Remove takes it out again by reference, so a caller
 * must keep the returned notification to remove it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using UniRx;

namespace RALVALOR.Core.Models.Messages.Notifications
{
    public class NotificationService : INotificationService
    {
        private readonly IList<INotificationDefinition> _definitions;
        private readonly ReactiveCollection<INotification> _activeNotifications = new();

        public NotificationService(IList<INotificationDefinition> definitions)
        {
            _definitions = definitions;
        }

        public IReadOnlyReactiveCollection<INotification> ActiveNotifications => _activeNotifications;

        public INotification Add(NotificationId id, object context, Action clickAction = null)
        {
            // First throws InvalidOperationException when no definition has the id; each call
            // makes a new notification, even for an id already shown.
            var notification = new Notification(_definitions.First(definition => definition.Id == id), context, clickAction);
            _activeNotifications.Add(notification);
            return notification;
        }

        public void Remove(INotification notification)
        {
            // Does nothing if the notification is not in the collection.
            _activeNotifications.Remove(notification);
        }
    }
}
