/*
 * Unity-serialized data for one kind of notification: the id that NotificationService.Add looks it
 * up by, and its severity, both exposed read-only.
 */
using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Messages.Notifications.Definitions
{
    [Serializable]
    public class NotificationDefinition : INotificationDefinition
    {
        [SerializeField] private NotificationId id;
        [SerializeField] private NotificationSeverity severity;

        public NotificationId Id => id;

        public NotificationSeverity Severity => severity;
    }
}
