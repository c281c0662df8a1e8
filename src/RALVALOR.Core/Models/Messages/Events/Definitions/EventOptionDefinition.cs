using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Messages.Events.Definitions.Effects;
using UnityEngine;

namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    /// <summary>
    /// An option of an event: what it needs (hidden instead of failed if so set) and what it does.
    /// </summary>
    [Serializable]
    public class EventOptionDefinition
    {
        [SerializeField] private EventOption option;
        [SerializeField] private List<EventCondition> conditions = new();
        [SerializeField] private bool hiddenIfFailed;
        [SerializeField] private List<EventEffect> effects = new();

        public EventOption Option => option;

        public IReadOnlyList<EventCondition> Conditions => conditions;

        public bool HiddenIfFailed => hiddenIfFailed;

        public IReadOnlyList<EventEffect> Effects => effects;
    }
}
