/*
 * Describes a journey event as data, with its id, scenery and option definitions, plus a
 * Unity-serialized class implementing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Models.Journeys.Events.Options;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Events
{
    public interface IJourneyEventDefinition
    {
        JourneyEventId Id { get; }

        /// <summary>
        /// The scenery the event shows.
        /// </summary>
        BackgroundId Background { get; }

        IReadOnlyList<IJourneyEventOptionDefinition> Options { get; }
    }

    [Serializable]
    public class JourneyEventDefinition : IJourneyEventDefinition
    {
        [SerializeField] private string id;
        [SerializeField] private BackgroundId background;
        [SerializeField] private List<JourneyEventOptionDefinition> options = new();

        /// <summary>
        /// Wraps the stored string in a new id object on each read.
        /// </summary>
        public JourneyEventId Id => new(id);

        public BackgroundId Background => background;

        /// <summary>
        /// A new list is built on each read, so callers cannot add or remove serialized options
        /// through it.
        /// </summary>
        public IReadOnlyList<IJourneyEventOptionDefinition> Options => options.Cast<IJourneyEventOptionDefinition>().ToList();
    }
}
