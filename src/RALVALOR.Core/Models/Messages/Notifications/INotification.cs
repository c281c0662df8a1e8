using RALVALOR.Core.Models.Messages.Notifications.Definitions;

namespace RALVALOR.Core.Models.Messages.Notifications
{
    public interface INotification
    {
        INotificationDefinition Definition { get; }

        /// <summary>
        /// What the notification's texts refer to.
        /// </summary>
        object Context { get; }

        bool HasClickAction { get; }

        void InvokeClickAction();
    }
}
