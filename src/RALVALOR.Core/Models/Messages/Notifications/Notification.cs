/*
 * Binds a notification definition to its context and an optional click action; with no action,
 * HasClickAction is false and a click does nothing.
 */
using System;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;

namespace RALVALOR.Core.Models.Messages.Notifications
{
    public class Notification : INotification
    {
        private readonly Action _clickAction;

        public Notification(INotificationDefinition definition, object context, Action clickAction)
        {
            Definition = definition;
            Context = context;
            _clickAction = clickAction;
        }

        public INotificationDefinition Definition { get; }

        public object Context { get; }

        public bool HasClickAction => _clickAction != null;

        public void InvokeClickAction()
        {
            // Does nothing when no action was given.
            _clickAction?.Invoke();
        }
    }
}
