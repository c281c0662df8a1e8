// Stand-in for Fabric (Fabric.EventAction, Event and its parameter data): see README.md.
using UnityEngine;

namespace Fabric
{
    public enum EventAction
    {
        PlaySound,
        StopSound,
        PlayEvent,
        StopEvent,
        PostEvent,
        PlayAudio,
        SetSwitch,
        SetParameter,
        SetGlobalSwitch,
        SetGlobalParameter,
    }

    public enum EventStatus
    {
        NotProcessed,
        Handled,
        NotHandled,
    }

    // One posted event as the EventManager hands it to the listeners registered under its name.
    public class Event
    {
        public string _eventName;
        public EventAction EventAction;
        public object _parameter;
        public GameObject parentGameObject;
        public float _delay;
        public float _delayTimer;
        public EventStatus eventStatus = EventStatus.NotProcessed;
    }

    // Parameter of a SetGlobalSwitch event: switch `_name` is set to value `_switch`.
    public class GlobalSwitchParameterData
    {
        public string _name;
        public string _switch;
    }

    // Parameter of a SetGlobalParameter event.
    public class GlobalParameterData
    {
        public string _name;
        public float _value;
    }

    public interface IEventListener
    {
        EventStatus ProcessEvent(Event zEvent);
    }
}
