/*
 * Serialized data for one event: when it triggers, what it needs, the options it offers and how
 * its window looks and sounds. The properties only read the fields, except that Id and
 * EventChainId build a new EventId on each read and AvailableOptions builds a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Backgrounds;
using UnityEngine;

namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    [Serializable]
    public class EventDefinition : IEventDefinition
    {
        [SerializeField] private string id;
        [SerializeField] private string eventChainId;
        /// <summary>
        /// Events are enabled unless the data turns them off; EventDefinitions leaves disabled ones
        /// out of EnabledEvents.
        /// </summary>
        [SerializeField] private bool enabled = true;
        [SerializeField] private int day;
        [SerializeField] private List<EventCondition> conditions = new();
        [SerializeField] private List<EventOptionDefinition> options = new();
        [SerializeField] private bool hasLore;
        [SerializeField] private bool hasPreview;
        [SerializeField] private BackgroundId backgroundId;
        [SerializeField] private bool forcePause;
        [SerializeField] private EventWindowSize windowSize;
        [SerializeField] private FabricEventName sfxEventName;

        public EventId Id => new(id);

        /// <summary>
        /// An empty or missing chain id makes the event its own chain, so it gets a chain context
        /// of its own.
        /// </summary>
        public EventId EventChainId => string.IsNullOrEmpty(eventChainId) ? Id : new EventId(eventChainId);

        public bool Enabled => enabled;

        public int Day => day;

        public IReadOnlyList<EventCondition> Conditions => conditions;

        public IReadOnlyList<EventOptionDefinition> Options => options;

        public IReadOnlyList<EventOption> AvailableOptions => options.Select(option => option.Option).ToList();

        public bool HasLore => hasLore;

        public bool HasPreview => hasPreview;

        public BackgroundId BackgroundId => backgroundId;

        public bool ForcePause => forcePause;

        public EventWindowSize WindowSize => windowSize;

        public FabricEventName SfxEventName => sfxEventName;
    }
}
