/*
 * Editor-created asset that holds the notification definitions, set in the Inspector and exposed
 * through a read-only property.
 */
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Notifications", menuName = "RALVALOR/Notifications")]
    public class ScriptableNotifications : ScriptableObject
    {
        [SerializeField] private NotificationDefinitions notifications;

        public NotificationDefinitions Notifications => notifications;
    }
}
