/*
 * Creates the notifications UI element when initialized. Once the element exists, it binds the
 * element's view to a view model over the notification service and places the element behind the
 * rest of the UI.
 */
using RALVALOR.Core.Models.Messages.Notifications;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.UI.Notifications.Notification;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Notifications
{
    public class NotificationController : Controller, IInitializable
    {
        [Inject] private INotificationService _notificationService;
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;

        public void Initialize()
        {
            CreateUiElementInstance();
        }

        protected override void OnUiElementCreated()
        {
            // The binding needs Root, so it is done here, after the element is created, and not in
            // Initialize.
            Root.As<NotificationsView>()
                .Bind(new NotificationsViewModel(_notificationService))
                .AddTo(this);
            
            _uiZIndexController.Value.PlaceBehindEverything(Root);
        }
    }
}
