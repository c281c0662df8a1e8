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
            FabricEventManagerWrapperInstanceHolder.Instance?.PostEvent(eventName.ToString(), eventAction, gameEventSource);
        }

        public static void SetGlobalSwitch(FabricGlobalSwitchName globalSwitchName, string value)
        {
            FabricEventManagerWrapperInstanceHolder.Instance?.SetGlobalSwitch(globalSwitchName.ToString(), value);
        }
    }

    public interface IFabricEventManagerWrapper
    {
        void PostEvent(string eventName, EventAction eventAction, GameObject gameEventSource);
        void SetGlobalSwitch(string globalSwitchName, string value);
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
    }
}
