// Stand-in for Fabric (Fabric.GlobalSwitch, GlobalParameterManager and the GlobalParameter listener component): see README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public class GlobalSwitch
    {
        public interface IListener
        {
            bool OnSwitch(Switch @switch);
        }

        public class Switch
        {
            public string _name;
        }

        public string _name;
        private readonly List<Switch> _switches = new List<Switch>();
        private Switch _activeSwitch;

        internal GlobalSwitch(string name)
        {
            _name = name;
        }

        public Switch GetActiveSwitch()
        {
            return _activeSwitch;
        }

        // Returns true when the active switch changed.
        internal bool SetActive(string value)
        {
            if (_activeSwitch != null && _activeSwitch._name == value)
            {
                return false;
            }

            Switch found = _switches.Find(item => item._name == value);
            if (found == null)
            {
                found = new Switch { _name = value };
                _switches.Add(found);
            }

            _activeSwitch = found;
            return true;
        }
    }

    public class GlobalSwitchList
    {
        private readonly List<GlobalSwitch> _items = new List<GlobalSwitch>();

        public GlobalSwitch FindItem(string name)
        {
            return _items.Find(item => item._name == name);
        }

        internal GlobalSwitch FindOrAdd(string name)
        {
            GlobalSwitch found = FindItem(name);
            if (found == null)
            {
                found = new GlobalSwitch(name);
                _items.Add(found);
            }

            return found;
        }
    }

    // Keeps the global switches and parameters that were set, and the listeners of each switch.
    public class GlobalParameterManager
    {
        public GlobalSwitchList _globalSwitches = new GlobalSwitchList();
        private readonly Dictionary<string, float> _globalParameters = new Dictionary<string, float>();
        private readonly Dictionary<string, List<GlobalSwitch.IListener>> _switchListeners = new Dictionary<string, List<GlobalSwitch.IListener>>();

        // 0 for a parameter never set.
        public float GetGlobalParameter(string name)
        {
            return _globalParameters.TryGetValue(name, out float value) ? value : 0f;
        }

        public bool RegisterGlobalSwitchListener(string name, GlobalSwitch.IListener listener)
        {
            if (!_switchListeners.TryGetValue(name, out List<GlobalSwitch.IListener> listeners))
            {
                listeners = new List<GlobalSwitch.IListener>();
                _switchListeners[name] = listeners;
            }

            if (listeners.Contains(listener))
            {
                return false;
            }

            listeners.Add(listener);
            return true;
        }

        public bool UnregisterGlobalSwitchListener(string name, GlobalSwitch.IListener listener)
        {
            return _switchListeners.TryGetValue(name, out List<GlobalSwitch.IListener> listeners) && listeners.Remove(listener);
        }

        internal void SetGlobalParameter(string name, float value)
        {
            _globalParameters[name] = value;
        }

        // Sets the switch and, when it changed, tells the switch's listeners.
        internal void SetGlobalSwitch(string name, string value)
        {
            GlobalSwitch globalSwitch = _globalSwitches.FindOrAdd(name);
            if (!globalSwitch.SetActive(value) || !_switchListeners.TryGetValue(name, out List<GlobalSwitch.IListener> listeners))
            {
                return;
            }

            foreach (GlobalSwitch.IListener listener in listeners.ToArray())
            {
                try
                {
                    listener.OnSwitch(globalSwitch.GetActiveSwitch());
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }

    // The listener behind the "GlobalParameter" event: it applies SetGlobalSwitch/SetGlobalParameter events to
    // EventManager.Instance._globalParameterManager. It registers with the EventManager when enabled
    // (or at Start, if the EventManager woke up after it) and leaves when disabled.
    public class GlobalParameter : MonoBehaviour, IEventListener
    {
        internal const string EventName = "GlobalParameter";

        private void OnEnable()
        {
            Register();
        }

        private void Start()
        {
            Register();
        }

        private void OnDisable()
        {
            EventManager manager = EventManager.Instance;
            if (manager != null)
            {
                manager.UnregisterListener(this, EventName);
            }
        }

        private void Register()
        {
            EventManager manager = EventManager.Instance;
            if (manager != null)
            {
                manager.RegisterListener(this, EventName);
            }
        }

        public EventStatus ProcessEvent(Event zEvent)
        {
            EventManager manager = EventManager.Instance;
            if (manager == null)
            {
                return EventStatus.NotHandled;
            }

            if (zEvent.EventAction == EventAction.SetGlobalSwitch && zEvent._parameter is GlobalSwitchParameterData switchData)
            {
                manager._globalParameterManager.SetGlobalSwitch(switchData._name, switchData._switch);
                return EventStatus.Handled;
            }

            if (zEvent.EventAction == EventAction.SetGlobalParameter && zEvent._parameter is GlobalParameterData parameterData)
            {
                manager._globalParameterManager.SetGlobalParameter(parameterData._name, parameterData._value);
                return EventStatus.Handled;
            }

            return EventStatus.NotHandled;
        }
    }
}
