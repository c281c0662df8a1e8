/*
 * Serialized data for one effect of an event option. Which fields matter depends on its type, and
 * its description formats the type's localization key with the amount and the resource type.
 */
using System;
using RALVALOR.Core.Models.ResourceStorages;
using UnityEngine;

namespace RALVALOR.Core.Models.Messages.Events.Definitions.Effects
{
    [Serializable]
    public class EventEffect
    {
        [SerializeField] private EventEffectType type;
        [SerializeField] private int amount;
        [SerializeField] private ResourceType resourceType;
        [SerializeField] private string eventId;

        public EventEffectType Type => type;

        public int Amount => amount;

        public ResourceType ResourceType => resourceType;

        public EventId EventId => new(eventId);

        public string Description => type.ToDescriptionLocaKey().Format(new { Amount = amount, ResourceType = resourceType });
    }
}
