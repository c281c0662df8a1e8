// Stand-in for Unity (UnityEngine.UIElements.CallbackEventHandler, Focusable): event callbacks with trickle-down and bubble-up, see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public abstract class CallbackEventHandler : IEventHandler
    {
        private sealed class Registration
        {
            public Type EventType;
            public Delegate Callback;
            public Action<EventBase> Invoke;
            public bool TrickleDown;
        }

        private List<Registration> _callbacks;

        public void RegisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown)
            where TEventType : EventBase<TEventType>, new()
        {
            if (callback == null)
            {
                throw new ArgumentException("callback parameter is null");
            }

            _callbacks ??= new List<Registration>();
            var trickleDown = useTrickleDown == TrickleDown.TrickleDown;
            foreach (var registration in _callbacks)
            {
                if (registration.EventType == typeof(TEventType) && registration.TrickleDown == trickleDown
                    && registration.Callback.Equals(callback))
                {
                    return;
                }
            }

            _callbacks.Add(new Registration
            {
                EventType = typeof(TEventType),
                Callback = callback,
                Invoke = evt => callback((TEventType)evt),
                TrickleDown = trickleDown,
            });
        }

        public void UnregisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown)
            where TEventType : EventBase<TEventType>, new()
        {
            // A null callback makes this stub return without doing anything, unlike Unity, which
            // throws an ArgumentException here as it does in RegisterCallback.
            if (_callbacks == null || callback == null)
            {
                return;
            }

            var trickleDown = useTrickleDown == TrickleDown.TrickleDown;
            _callbacks.RemoveAll(registration => registration.EventType == typeof(TEventType)
                                                 && registration.TrickleDown == trickleDown
                                                 && registration.Callback.Equals(callback));
        }

        internal bool HasCallback(Type eventType)
        {
            return _callbacks != null && _callbacks.Exists(registration => registration.EventType == eventType);
        }

        // Calls this handler's callbacks for the event: trickle-down ones, bubble-up ones, or both (at the target).
        internal void InvokeCallbacks(EventBase evt, bool trickleDownCallbacks, bool bubbleUpCallbacks)
        {
            if (_callbacks == null || _callbacks.Count == 0)
            {
                return;
            }

            evt.currentTarget = this;
            var type = evt.GetType();
            // Callbacks may register or unregister callbacks while they run: walk over a copy.
            foreach (var registration in _callbacks.ToArray())
            {
                if (registration.EventType != type)
                {
                    continue;
                }

                if (registration.TrickleDown ? !trickleDownCallbacks : !bubbleUpCallbacks)
                {
                    continue;
                }

                if (!_callbacks.Contains(registration))
                {
                    continue;
                }

                // As Unity's event dispatcher: an exception of a callback is logged and the event goes on.
                try
                {
                    registration.Invoke(evt);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }

                if (evt.isImmediatePropagationStopped)
                {
                    return;
                }
            }
        }

        // Sends an event to a target: trickle-down from the root to the parent, at the target, then bubble-up to the root.
        internal static void Dispatch(EventBase evt, VisualElement target)
        {
            if (target == null)
            {
                return;
            }

            evt.target = target;
            var path = new List<VisualElement>();
            for (var element = target.hierarchy.parent; element != null; element = element.hierarchy.parent)
            {
                path.Add(element);
            }

            if (evt.TricklesDown)
            {
                for (var i = path.Count - 1; i >= 0 && !evt.isPropagationStopped; i--)
                {
                    path[i].InvokeCallbacks(evt, true, false);
                }
            }

            // At the target both kinds of callbacks run; StopPropagation does not skip the target's own callbacks.
            if (!evt.isPropagationStopped)
            {
                target.InvokeCallbacks(evt, true, false);
                if (!evt.isImmediatePropagationStopped)
                {
                    target.InvokeCallbacks(evt, false, true);
                }
            }

            if (evt.Bubbles)
            {
                for (var i = 0; i < path.Count && !evt.isPropagationStopped; i++)
                {
                    path[i].InvokeCallbacks(evt, false, true);
                }
            }

            evt.currentTarget = null;
        }
    }

    public abstract class Focusable : CallbackEventHandler
    {
        public virtual bool focusable { get; set; }

        public virtual void Focus()
        {
            // This stub checks only for a panel, focusable and enabledInHierarchy, unlike Unity,
            // which also needs the element to be visible and displayed before it can take focus.
            if (this is VisualElement element && element.panel is Panel panel && focusable && element.enabledInHierarchy)
            {
                panel.SetFocus(element);
            }
        }
    }
}
