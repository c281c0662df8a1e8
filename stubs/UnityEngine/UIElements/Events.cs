// Stand-in for Unity (UnityEngine.UIElements events): plain event objects dispatched by CallbackEventHandler, see README.md.
using System;

namespace UnityEngine.UIElements
{
    public delegate void EventCallback<in TEventType>(TEventType evt);

    public enum TrickleDown
    {
        NoTrickleDown = 0,
        TrickleDown = 1,
    }

    public interface IEventHandler
    {
    }

    public abstract class EventBase : IDisposable
    {
        public IEventHandler target { get; set; }
        public IEventHandler currentTarget { get; internal set; }
        public long timestamp { get; internal set; }
        internal bool isPropagationStopped { get; private set; }
        /// <summary>
        /// Nothing public sets this. Unity's EventBase offers StopImmediatePropagation for it.
        /// </summary>
        internal bool isImmediatePropagationStopped { get; private set; }

        // Whether the event goes to the callbacks of the target's ancestors.
        internal virtual bool Bubbles => true;
        internal virtual bool TricklesDown => true;

        public void StopPropagation() => isPropagationStopped = true;

        internal void ResetState()
        {
            target = null;
            currentTarget = null;
            isPropagationStopped = false;
            isImmediatePropagationStopped = false;
            timestamp = (long)(Time.unscaledTime * 1000f);
        }

        public void Dispose()
        {
        }
    }

    public abstract class EventBase<T> : EventBase where T : EventBase<T>, new()
    {
        /// <summary>
        /// Each call makes a new event, and Dispose does nothing. Unity keeps a pool, so there an
        /// event must not be used after its Dispose. Here it stays usable.
        /// </summary>
        public static T GetPooled()
        {
            var evt = new T();
            evt.ResetState();
            return evt;
        }
    }

    // Panel and layout events: sent to one element, no trickle-down, no bubble-up.
    public class AttachToPanelEvent : EventBase<AttachToPanelEvent>
    {
        internal override bool Bubbles => false;
        internal override bool TricklesDown => false;
    }

    public class DetachFromPanelEvent : EventBase<DetachFromPanelEvent>
    {
        internal override bool Bubbles => false;
        internal override bool TricklesDown => false;
    }

    public class GeometryChangedEvent : EventBase<GeometryChangedEvent>
    {
        internal override bool Bubbles => false;
        internal override bool TricklesDown => false;
        public Rect oldRect { get; internal set; }
        public Rect newRect { get; internal set; }
    }

    public class ChangeEvent<T> : EventBase<ChangeEvent<T>>
    {
        public T previousValue { get; internal set; }
        public T newValue { get; internal set; }

        public static ChangeEvent<T> GetPooled(T previousValue, T newValue)
        {
            var evt = GetPooled();
            evt.previousValue = previousValue;
            evt.newValue = newValue;
            return evt;
        }
    }

    // Transition events: raised by the panel after a class-list change (there are no style sheets).
    public abstract class TransitionEventBase<T> : EventBase<T> where T : TransitionEventBase<T>, new()
    {
    }

    public sealed class TransitionRunEvent : TransitionEventBase<TransitionRunEvent>
    {
    }

    public sealed class TransitionStartEvent : TransitionEventBase<TransitionStartEvent>
    {
    }

    public sealed class TransitionEndEvent : TransitionEventBase<TransitionEndEvent>
    {
    }

    public sealed class TransitionCancelEvent : TransitionEventBase<TransitionCancelEvent>
    {
    }

    // Focus events.
    public abstract class FocusEventBase<T> : EventBase<T> where T : FocusEventBase<T>, new()
    {
        public Focusable relatedTarget { get; internal set; }
    }

    public class FocusInEvent : FocusEventBase<FocusInEvent>
    {
    }

    public class FocusOutEvent : FocusEventBase<FocusOutEvent>
    {
    }

    // Keyboard events, sent to the focused element.
    public abstract class KeyboardEventBase<T> : EventBase<T> where T : KeyboardEventBase<T>, new()
    {
        public KeyCode keyCode { get; internal set; }
        public char character { get; internal set; }
    }

    public class KeyDownEvent : KeyboardEventBase<KeyDownEvent>
    {
    }

    public class NavigationSubmitEvent : EventBase<NavigationSubmitEvent>
    {
    }

    // Pointer and mouse events.
    public interface IPointerEvent
    {
        Vector3 position { get; }
        Vector3 localPosition { get; }
        int button { get; }
        int clickCount { get; }
    }

    public interface IMouseEvent
    {
        Vector2 mousePosition { get; }
        Vector2 localMousePosition { get; }
        int button { get; }
        int clickCount { get; }
    }

    public abstract class PointerEventBase<T> : EventBase<T>, IPointerEvent where T : PointerEventBase<T>, new()
    {
        public Vector3 position { get; internal set; }
        public Vector3 localPosition { get; internal set; }
        public int button { get; internal set; }
        public int clickCount { get; internal set; }
    }

    public sealed class PointerDownEvent : PointerEventBase<PointerDownEvent>
    {
    }

    public sealed class PointerUpEvent : PointerEventBase<PointerUpEvent>
    {
    }

    public sealed class PointerMoveEvent : PointerEventBase<PointerMoveEvent>
    {
    }

    public sealed class PointerOverEvent : PointerEventBase<PointerOverEvent>
    {
    }

    public sealed class PointerOutEvent : PointerEventBase<PointerOutEvent>
    {
    }

    public sealed class PointerEnterEvent : PointerEventBase<PointerEnterEvent>
    {
        internal override bool Bubbles => false;
    }

    public sealed class PointerLeaveEvent : PointerEventBase<PointerLeaveEvent>
    {
        internal override bool Bubbles => false;
    }

    public sealed class ClickEvent : PointerEventBase<ClickEvent>
    {
    }

    public abstract class MouseEventBase<T> : EventBase<T>, IMouseEvent where T : MouseEventBase<T>, new()
    {
        public Vector2 mousePosition { get; internal set; }
        public Vector2 localMousePosition { get; internal set; }
        public int button { get; internal set; }
        public int clickCount { get; internal set; }
    }

    public class MouseDownEvent : MouseEventBase<MouseDownEvent>
    {
    }

    public class MouseUpEvent : MouseEventBase<MouseUpEvent>
    {
    }

    public class MouseMoveEvent : MouseEventBase<MouseMoveEvent>
    {
    }

    public class MouseOverEvent : MouseEventBase<MouseOverEvent>
    {
    }

    public class MouseOutEvent : MouseEventBase<MouseOutEvent>
    {
    }

    public class MouseEnterEvent : MouseEventBase<MouseEnterEvent>
    {
        internal override bool Bubbles => false;
    }

    public class MouseLeaveEvent : MouseEventBase<MouseLeaveEvent>
    {
        internal override bool Bubbles => false;
    }

    public class WheelEvent : MouseEventBase<WheelEvent>
    {
        public Vector3 delta { get; internal set; }
    }
}
