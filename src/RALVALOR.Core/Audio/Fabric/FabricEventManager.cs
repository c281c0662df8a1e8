/*
 * Routes the game's audio requests to Fabric. The static facade turns enum names into strings and
 * forwards them to whatever wrapper the instance holder currently exposes. The concrete wrapper
 * then passes them to Fabric's EventManager singleton. While no wrapper is bound, every facade
 * call does nothing because of the null-conditional calls. The interface lets a different wrapper
 * be bound in place of the one that talks to Fabric.
 */
using Fabric;
using UnityEngine;

namespace RALVALOR.Core.Audio.Fabric
{
    /// <summary>
    /// Posts the game's audio events and sets the global switches through the bound Fabric wrapper.
    /// </summary>
    public static class FabricEventManager
    {
        public static void PostEvent(FabricEventName eventName, EventAction eventAction = EventAction.PlaySound, GameObject gameEventSource = null)
        {
            // Event names are the enum member names verbatim, so renaming a member changes which
            // Fabric event is posted.
            FabricEventManagerWrapperInstanceHolder.Instance?.PostEvent(eventName.ToString(), eventAction, gameEventSource);
        }

        public static void PostEvent(FabricEventName eventName, GameObject gameEventSource)
        {
            // This overload keeps the default play action when only a source object is given.
            PostEvent(eventName, EventAction.PlaySound, gameEventSource);
        }

        public static void SetGlobalSwitch(FabricGlobalSwitchName globalSwitchName, string value)
        {
            FabricEventManagerWrapperInstanceHolder.Instance?.SetGlobalSwitch(globalSwitchName.ToFabricName(), value);
        }

        public static void SetGlobalParameter(FabricGlobalParameterName parameterName, float value)
        {
            FabricEventManagerWrapperInstanceHolder.Instance?.SetGlobalParameter(parameterName.ToFabricName(), value);
        }

        /// <summary>
        /// Sets a switch of the sounds that the game object plays.
        /// </summary>
        public static void SetSwitch(FabricSwitchName switchName, string value, GameObject self)
        {
            FabricEventManagerWrapperInstanceHolder.Instance?.SetSwitch(switchName.ToString(), value, self);
        }
    }

    public interface IFabricEventManagerWrapper
    {
        void PostEvent(string eventName, EventAction eventAction, GameObject gameEventSource);
        void SetGlobalSwitch(string globalSwitchName, string value);
        void SetGlobalParameter(string parameterName, float value);
        void SetSwitch(string switchName, string value, GameObject gameEventSource);
    }

    /// <summary>
    /// Hands the events on to Fabric's event manager of the loaded Fabric scene.
    /// </summary>
    public class FabricEventManagerWrapper : IFabricEventManagerWrapper
    {
        public void PostEvent(string eventName, EventAction eventAction, GameObject gameEventSource)
        {
            EventManager.Instance.PostEvent(eventName, eventAction, gameEventSource);
        }

        public void SetGlobalSwitch(string globalSwitchName, string value)
        {
            EventManager.Instance.SetGlobalSwitch(globalSwitchName, value);
        }

        public void SetGlobalParameter(string parameterName, float value)
        {
            EventManager.Instance.SetGlobalParameter(parameterName, value);
        }

        public void SetSwitch(string switchName, string value, GameObject gameEventSource)
        {
            // There is no separate switch call here: a switch is set by posting the switch name as
            // an event with the SetSwitch action and the value.
            EventManager.Instance.PostEvent(switchName, EventAction.SetSwitch, value, gameEventSource);
        }
    }
}
