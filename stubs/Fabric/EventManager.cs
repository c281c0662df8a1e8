// Stand-in for Fabric (Fabric.EventManager, the audio device's event entry point): see README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    // The device's singleton: posted events go to the listeners registered under the event name (here only
    // the GlobalParameter component, which keeps global switches/parameters); no sound is made, every posted
    // event is recorded in the stand-in-only EventManager.Log. The first EventManager to wake up becomes
    // Instance and keeps its GameObject across scene loads (DontDestroyOnLoad; put it on a root GameObject).
    public class EventManager : MonoBehaviour
    {
        // Stand-in only: one posted event.
        public sealed class LogEntry
        {
            public string EventName { get; }
            public EventAction Action { get; }
            public string TargetName { get; }       // name of the GameObject the event was posted on, or null
            public object Parameter { get; }        // switch value, parameter data, ... or null

            internal LogEntry(string eventName, EventAction action, string targetName, object parameter)
            {
                EventName = eventName;
                Action = action;
                TargetName = targetName;
                Parameter = parameter;
            }

            public override string ToString()
            {
                string text = EventName + " " + Action;
                if (Parameter is GlobalSwitchParameterData switchData)
                {
                    text += " " + switchData._name + "=" + switchData._switch;
                }
                else if (Parameter is GlobalParameterData parameterData)
                {
                    text += " " + parameterData._name + "=" + parameterData._value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (Parameter != null)
                {
                    text += " " + Parameter;
                }

                return TargetName == null ? text : text + " @" + TargetName;
            }
        }

        private static EventManager _instance;
        private static readonly List<LogEntry> PostedEvents = new List<LogEntry>();

        public GlobalParameterManager _globalParameterManager = new GlobalParameterManager();
        private Dictionary<string, List<IEventListener>> _listeners = new Dictionary<string, List<IEventListener>>();
        private List<Event> _eventQueue = new List<Event>();

        public static EventManager Instance => _instance == null ? null : _instance;

        // Stand-in only: every event posted so far, oldest first.
        public static IReadOnlyList<LogEntry> Log => PostedEvents;

        public static event Action<Event> OnLogEvent;

        public static bool IsInitialised()
        {
            return Instance != null;
        }

        private void Awake()
        {
            if (Instance != null && Instance != this)
            {
                return;
            }

            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        // Events are processed as they are posted, so the queue is empty between calls.
        public int NumOfEventsInQueue()
        {
            return _eventQueue.Count;
        }

        public bool PostEvent(string eventName)
        {
            return PostEvent(eventName, EventAction.PlaySound, null, null);
        }

        public bool PostEvent(string eventName, GameObject parentGameObject)
        {
            return PostEvent(eventName, EventAction.PlaySound, null, parentGameObject);
        }

        public bool PostEvent(string eventName, EventAction eventAction)
        {
            return PostEvent(eventName, eventAction, null, null);
        }

        public bool PostEvent(string eventName, EventAction eventAction, GameObject parentGameObject)
        {
            return PostEvent(eventName, eventAction, null, parentGameObject);
        }

        // Records the event and hands it to the listeners registered under its name; true if one handled it.
        public bool PostEvent(string eventName, EventAction eventAction, object parameter, GameObject parentGameObject)
        {
            var zEvent = new Event
            {
                _eventName = eventName,
                EventAction = eventAction,
                _parameter = parameter,
                parentGameObject = parentGameObject,
            };

            PostedEvents.Add(new LogEntry(eventName, eventAction, parentGameObject == null ? null : parentGameObject.name, parameter));

            zEvent.eventStatus = EventStatus.NotHandled;
            if (eventName != null && _listeners.TryGetValue(eventName, out List<IEventListener> listeners))
            {
                foreach (IEventListener listener in listeners.ToArray())
                {
                    try
                    {
                        if (listener.ProcessEvent(zEvent) == EventStatus.Handled)
                        {
                            zEvent.eventStatus = EventStatus.Handled;
                        }
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }

            Action<Event> onLogEvent = OnLogEvent;
            if (onLogEvent != null)
            {
                try
                {
                    onLogEvent(zEvent);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }

            return zEvent.eventStatus == EventStatus.Handled;
        }

        // Sets a global switch through the "GlobalParameter" listener (lost if that listener is not there).
        public bool SetGlobalSwitch(string name, string value)
        {
            return PostEvent(GlobalParameter.EventName, EventAction.SetGlobalSwitch,
                new GlobalSwitchParameterData { _name = name, _switch = value }, null);
        }

        // Sets a global parameter through the "GlobalParameter" listener (lost if that listener is not there).
        public bool SetGlobalParameter(string name, float value)
        {
            return PostEvent(GlobalParameter.EventName, EventAction.SetGlobalParameter,
                new GlobalParameterData { _name = name, _value = value }, null);
        }

        internal bool RegisterListener(IEventListener listener, string eventName)
        {
            if (!_listeners.TryGetValue(eventName, out List<IEventListener> listeners))
            {
                listeners = new List<IEventListener>();
                _listeners[eventName] = listeners;
            }

            if (listeners.Contains(listener))
            {
                return false;
            }

            listeners.Add(listener);
            return true;
        }

        internal bool UnregisterListener(IEventListener listener, string eventName)
        {
            if (!_listeners.TryGetValue(eventName, out List<IEventListener> listeners) || !listeners.Remove(listener))
            {
                return false;
            }

            if (listeners.Count == 0)
            {
                _listeners.Remove(eventName);
            }

            return true;
        }
    }
}
