/*
 * Serialized data for one condition of an event or option. The service reads Amount as a member or
 * resource count and uses ResourceType only for resource conditions.
 */
using System;
using RALVALOR.Core.Models.ResourceStorages;
using UnityEngine;

namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    [Serializable]
    public class EventCondition
    {
        [SerializeField] private EventConditionType type;
        [SerializeField] private int amount;
        [SerializeField] private ResourceType resourceType;

        public EventConditionType Type => type;

        public int Amount => amount;

        public ResourceType ResourceType => resourceType;
    }
}
