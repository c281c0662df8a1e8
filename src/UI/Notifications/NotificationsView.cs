/*
 * Shows the active notifications by binding the notifications-mask container to the view model's
 * reactive collection. The injected factory creates one child view for each item.
 */
using System;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.UI.Notifications.Notification;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Notifications
{
    public class NotificationsView : View<NotificationsViewModel>
    {
        [Inject] private ViewFactory<NotificationView> _notificationViewFactory;
        
        private VisualElement _notifications;
        
        protected override void Initialize()
        {
            // Cached here because Bind reads it; Bind fails if Initialize has not run first.
            _notifications = TemplateRoot.Q("notifications-mask");
        }
        
        public override IDisposable Bind(NotificationsViewModel viewModel)
        {
            // Removes any children left from an earlier Bind before the collection is bound again.
            _notifications.Clear();
            _notifications.Bind(
                    viewModel.Notifications.AddTo(this),
                    () => _notificationViewFactory.Create())
                .AddTo(this);
            return this;
        }
    }
}
