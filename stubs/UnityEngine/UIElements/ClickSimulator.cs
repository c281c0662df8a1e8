// Stand-in only (no Unity counterpart): lets the host click an element and point at one, see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public static class ClickSimulator
    {
        // Pointer down (focusing the nearest focusable element), pointer up, then ClickEvent, each with its
        // mouse-event twin, for the given button (0 left, 1 right, 2 middle; Buttons and Toggles react to the left one);
        // nothing happens when the element is disabled in the hierarchy.
        public static void Click(VisualElement element, int button = 0)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            if (!element.enabledInHierarchy)
            {
                return;
            }

            var bound = element.worldBound;
            var position = new Vector2(bound.x + bound.width / 2f, bound.y + bound.height / 2f);
            var local = new Vector2(bound.width / 2f, bound.height / 2f);

            Send(PointerDownEvent.GetPooled(), element, position, local, button);
            Send(MouseDownEvent.GetPooled(), element, position, local, button);
            FocusFrom(element);
            Send(PointerUpEvent.GetPooled(), element, position, local, button);
            Send(MouseUpEvent.GetPooled(), element, position, local, button);
            Send(ClickEvent.GetPooled(), element, position, local, button);
        }

        private static VisualElement _pointed;

        // The pointer leaves the element it was over (out, then leave to it and each ancestor it leaves) and goes
        // over the given one (over, then enter to each ancestor it enters and to it); null: over no element.
        public static void Point(VisualElement element)
        {
            var left = Lineage(_pointed?.panel != null ? _pointed : null);
            var entered = Lineage(element);
            if (_pointed != null && _pointed.panel != null && _pointed != element)
            {
                Send(PointerOutEvent.GetPooled(), _pointed, Vector2.zero, Vector2.zero, 0);
                Send(MouseOutEvent.GetPooled(), _pointed, Vector2.zero, Vector2.zero, 0);
                foreach (var leaving in left.FindAll(e => !entered.Contains(e)))
                {
                    Send(PointerLeaveEvent.GetPooled(), leaving, Vector2.zero, Vector2.zero, 0);
                    Send(MouseLeaveEvent.GetPooled(), leaving, Vector2.zero, Vector2.zero, 0);
                }
            }

            if (element != null && element != _pointed)
            {
                var bound = element.worldBound;
                var position = new Vector2(bound.x + bound.width / 2f, bound.y + bound.height / 2f);
                var local = new Vector2(bound.width / 2f, bound.height / 2f);
                Send(PointerOverEvent.GetPooled(), element, position, local, 0);
                Send(MouseOverEvent.GetPooled(), element, position, local, 0);
                for (var i = entered.Count - 1; i >= 0; i--)
                {
                    if (!left.Contains(entered[i]))
                    {
                        Send(PointerEnterEvent.GetPooled(), entered[i], position, local, 0);
                        Send(MouseEnterEvent.GetPooled(), entered[i], position, local, 0);
                    }
                }
            }

            _pointed = element;
        }

        // What UI Toolkit's picking finds under the pointer: the element pointed at or its nearest ancestor whose
        // picking mode is Position, while it is shown in a panel; null over none.
        internal static VisualElement Picked()
        {
            var lineage = Lineage(_pointed?.panel != null ? _pointed : null);
            return lineage.Exists(e => e.resolvedStyle.display == DisplayStyle.None)
                ? null
                : lineage.Find(e => e.pickingMode == PickingMode.Position && e.visible);
        }

        private static List<VisualElement> Lineage(VisualElement element)
        {
            var lineage = new List<VisualElement>();
            for (var e = element; e != null; e = e.hierarchy.parent)
            {
                lineage.Add(e);
            }

            return lineage;
        }

        // Whether the element itself listens to a click or a mouse or pointer press.
        public static bool Clickable(VisualElement element)
        {
            return element.HasCallback(typeof(ClickEvent)) || element.HasCallback(typeof(MouseDownEvent)) ||
                   element.HasCallback(typeof(PointerDownEvent));
        }

        private static void Send<T>(PointerEventBase<T> evt, VisualElement element, Vector2 position, Vector2 local, int button)
            where T : PointerEventBase<T>, new()
        {
            evt.position = new Vector3(position.x, position.y, 0f);
            evt.localPosition = new Vector3(local.x, local.y, 0f);
            evt.button = button;
            evt.clickCount = 1;
            CallbackEventHandler.Dispatch(evt, element);
        }

        private static void Send<T>(MouseEventBase<T> evt, VisualElement element, Vector2 position, Vector2 local, int button)
            where T : MouseEventBase<T>, new()
        {
            evt.mousePosition = position;
            evt.localMousePosition = local;
            evt.button = button;
            evt.clickCount = 1;
            CallbackEventHandler.Dispatch(evt, element);
        }

        private static void FocusFrom(VisualElement element)
        {
            for (var candidate = element; candidate != null; candidate = candidate.hierarchy.parent)
            {
                if (candidate.focusable)
                {
                    candidate.Focus();
                    return;
                }
            }
        }
    }
}
