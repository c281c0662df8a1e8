/*
 * Serialized list of notification definitions, handed out through their interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.Messages.Notifications.Definitions
{
    [Serializable]
    public class NotificationDefinitions
    {
        [SerializeField] private List<NotificationDefinition> notifications = new();

        /// <summary>
        /// Builds a new list on each read, so changes to the result leave the serialized list
        /// untouched.
        /// </summary>
        public IList<INotificationDefinition> Instances => notifications.Cast<INotificationDefinition>().ToList();
    }
}
