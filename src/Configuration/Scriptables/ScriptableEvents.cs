/*
 * Editor-created asset holding the event definitions, with an Inspector button that logs
 * per-category statistics.
 */
using NaughtyAttributes;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Events", menuName = "RALVALOR/Events")]
    public class ScriptableEvents : ScriptableObject
    {
        [SerializeField] private EventDefinitions events;
        
        /// <summary>
        /// NaughtyAttributes draws this method as an Inspector button that stays enabled in both
        /// edit mode and play mode.
        /// </summary>
        [Button("Log to Console", EButtonEnableMode.Always)]
        private void LogStats()
        {
            events.LogSpecificEventCategoryStats();
        }
        
        public EventDefinitions Events => events;
    }
}
