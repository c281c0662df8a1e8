/*
 * Logs Fabric EventManager activity at debug level. Each frame that the queue is not empty, it
 * reads the manager's private event list through reflection and logs every queued event. In Awake
 * it subscribes to EventManager.OnLogEvent so that processed events are logged as well. Both paths
 * format an event with the same ToString helper.
 */
using System.Collections.Generic;
using System.Reflection;
using Fabric;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;

namespace RALVALOR.Game.Audio
{
    public class FabricEventDebugger : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Depends on EventManager having a private instance field named "_eventQueue" that holds a
        /// List&lt;Event&gt;. GetField returns null if no such field exists, and GetEventsInQueue
        /// would then throw.
        /// </summary>
        private static readonly FieldInfo ListenersFieldInfo =
            typeof(EventManager).GetField("_eventQueue", BindingFlags.NonPublic | BindingFlags.Instance);

        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(FabricEventDebugger));

        private void Update()
        {
            if (EventManager.Instance.NumOfEventsInQueue() > 0)
            {
                foreach (Event evt in GetEventsInQueue())
                {
                    Logger.LogDebug("Event in queue: " + ToString(evt));
                }
            }
        }

        private void Awake()
        {
            // Runs for each event that Fabric reports through OnLogEvent, separately from the
            // queue scan in Update.
            EventManager.OnLogEvent += evt => { Logger.LogDebug("Event processed: " + ToString(evt)); };
        }

        private static object EvtParameter(Event evt)
        {
            // Global switch parameters are shown as "name:switch". Any other parameter is returned
            // as it is and formatted by string.Format.
            if (evt._parameter is GlobalSwitchParameterData globalSwitch)
            {
                return globalSwitch._name + ":" + globalSwitch._switch;
            }

            return evt._parameter;
        }

        private static List<Event> GetEventsInQueue()
        {
            return (List<Event>) ListenersFieldInfo.GetValue(EventManager.Instance);
        }

        private static string ToString(Event evt)
        {
            // Starts each line with the event's hash code, which lets queued and processed lines
            // for the same Event object be matched.
            return string.Format("{0} eventName={1} eventStatus={2} delay={3} delayTimer={4} parameter={5} parentGameObject={6}", 
                evt.GetHashCode(), evt._eventName, evt.eventStatus, evt._delay, evt._delayTimer, 
                EvtParameter(evt), evt.parentGameObject);
        }
    }
}
