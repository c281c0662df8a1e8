/*
 * Serialized lists of plain and weighted events. AllEvents joins them with the plain ones first,
 * and EnabledEvents hands on the enabled ones as a fresh list of IEventDefinition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Util.Logging;
using UnityEngine;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    [Serializable]
    public class EventDefinitions
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(EventDefinitions));

        [SerializeField] private List<EventDefinition> events = new();
        [SerializeField] private List<WeightedEventDefinition> weightedEvents = new();

        /// <summary>
        /// WeightedEventDefinition derives from EventDefinition, so the weighted list joins the
        /// plain one without a cast.
        /// </summary>
        public IEnumerable<EventDefinition> AllEvents => events.Concat(weightedEvents);

        public IList<IEventDefinition> EnabledEvents =>
            AllEvents.Where(definition => definition.Enabled).Cast<IEventDefinition>().ToList();

        /// <summary>
        /// Logs, per category, how many enabled weighted events it has and their total weight.
        /// </summary>
        public void LogSpecificEventCategoryStats()
        {
            // Only enabled weighted events count; for example, two of category X with weights 1
            // and 3 log "X: 2 events, total weight 4".
            foreach (var category in weightedEvents.Where(definition => definition.Enabled).GroupBy(definition => definition.Category))
            {
                Logger.LogInfo($"{category.Key}: {category.Count()} events, total weight {category.Sum(definition => definition.Weight)}");
            }
        }
    }
}
