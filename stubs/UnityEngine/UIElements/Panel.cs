// Stand-in for Unity (UnityEngine.UIElements.IPanel, PanelSettings, RuntimePanelUtils): a panel per PanelSettings, updated from PlayerLoop.Update, see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public interface IPanel
    {
        VisualElement visualTree { get; }
    }

    internal sealed class Panel : IPanel
    {
        private static readonly List<Panel> Panels = new List<Panel>();
        private static bool _hooked;

        private readonly List<VisualElement> _geometryQueue = new List<VisualElement>();
        private readonly List<VisualElement> _transitionQueue = new List<VisualElement>();
        private readonly HashSet<VisualElement> _transitionQueued = new HashSet<VisualElement>();
        private static KeyCode[] _keyCodes;

        public Panel(string name)
        {
            visualTree = new VisualElement { name = name, pickingMode = PickingMode.Ignore };
            visualTree.SetPanel(this);
            Panels.Add(this);
            if (!_hooked)
            {
                _hooked = true;
                PlayerLoop.Update += UpdateAll;
            }
        }

        public VisualElement visualTree { get; }

        public VisualElement focusedElement { get; private set; }

        // ---- called by VisualElement when elements come and go ----

        internal void OnAttached(VisualElement element)
        {
            _geometryQueue.Add(element);
        }

        internal void OnDetached(VisualElement element)
        {
            if (focusedElement == element)
            {
                SetFocus(null);
            }
        }

        internal void QueueTransition(VisualElement element)
        {
            if (_transitionQueued.Add(element))
            {
                _transitionQueue.Add(element);
            }

            foreach (var child in element.HierarchyChildren)
            {
                QueueTransition(child);
            }
        }

        /// <summary>
        /// Only FocusOutEvent and FocusInEvent are sent. Unity also sends BlurEvent and FocusEvent
        /// on a focus change.
        /// </summary>
        internal void SetFocus(VisualElement element)
        {
            var old = focusedElement;
            if (old == element)
            {
                return;
            }

            focusedElement = element;
            if (old != null)
            {
                using var evt = FocusOutEvent.GetPooled();
                evt.relatedTarget = element;
                CallbackEventHandler.Dispatch(evt, old);
            }

            if (element != null && focusedElement == element)
            {
                using var evt = FocusInEvent.GetPooled();
                evt.relatedTarget = old;
                CallbackEventHandler.Dispatch(evt, element);
            }
        }

        // ---- the update, once a frame ----

        private static void UpdateAll()
        {
            Scheduler.Update();
            foreach (var panel in Panels.ToArray())
            {
                panel.Update();
            }
        }

        private void Update()
        {
            if (_geometryQueue.Count > 0)
            {
                var attached = _geometryQueue.ToArray();
                _geometryQueue.Clear();
                foreach (var element in attached)
                {
                    if (element.panel != this)
                    {
                        continue;
                    }

                    // This is sent once per attach, with oldRect left at default. Unity sends
                    // GeometryChangedEvent each time layout changes the element's rect.
                    using var evt = GeometryChangedEvent.GetPooled();
                    evt.oldRect = default;
                    evt.newRect = element.layout;
                    CallbackEventHandler.Dispatch(evt, element);
                }
            }

            if (_transitionQueue.Count > 0)
            {
                var changed = _transitionQueue.ToArray();
                _transitionQueue.Clear();
                _transitionQueued.Clear();
                foreach (var element in changed)
                {
                    if (element.panel != this)
                    {
                        continue;
                    }

                    // All three events go out in the same frame, with no duration, for the element
                    // and for each descendant queued with it. Unity raises them only when a style
                    // transition runs, and sends TransitionEndEvent once the transition has
                    // finished.
                    using (var run = TransitionRunEvent.GetPooled())
                    {
                        CallbackEventHandler.Dispatch(run, element);
                    }

                    using (var start = TransitionStartEvent.GetPooled())
                    {
                        CallbackEventHandler.Dispatch(start, element);
                    }

                    using (var end = TransitionEndEvent.GetPooled())
                    {
                        CallbackEventHandler.Dispatch(end, element);
                    }
                }
            }

            if (focusedElement != null && Input.anyKeyDown)
            {
                SendKeyDowns();
            }
        }

        // Keys pressed this frame go to the focused element as KeyDownEvents (Return also as NavigationSubmitEvent).
        private void SendKeyDowns()
        {
            _keyCodes ??= (KeyCode[])Enum.GetValues(typeof(KeyCode));
            var sent = new HashSet<KeyCode>();
            foreach (var keyCode in _keyCodes)
            {
                if (focusedElement == null || !sent.Add(keyCode) || !Input.GetKeyDown(keyCode))
                {
                    continue;
                }

                using (var evt = KeyDownEvent.GetPooled())
                {
                    evt.keyCode = keyCode;
                    evt.character = keyCode == KeyCode.Return || keyCode == KeyCode.KeypadEnter ? '\n' : '\0';
                    CallbackEventHandler.Dispatch(evt, focusedElement);
                }

                if ((keyCode == KeyCode.Return || keyCode == KeyCode.KeypadEnter) && focusedElement != null)
                {
                    using var submit = NavigationSubmitEvent.GetPooled();
                    CallbackEventHandler.Dispatch(submit, focusedElement);
                }
            }
        }
    }

    public class PanelSettings : ScriptableObject
    {
        private Panel _panel;

        // The panel of these settings, made on first use; its visualTree (named after the settings) holds the roots of the UIDocuments.
        internal Panel panel => _panel ??= new Panel(name);
    }

    public static class RuntimePanelUtils
    {
        // The stand-in's panels have a scale of 1: panel coordinates are the screen coordinates.
        public static Vector2 ScreenToPanel(IPanel panel, Vector2 screenPosition)
        {
            if (panel == null)
            {
                throw new ArgumentNullException(nameof(panel));
            }

            return new Vector2(screenPosition.x, screenPosition.y);
        }
    }
}
