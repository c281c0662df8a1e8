// Stand-in for Unity (UnityEngine.UIElements.Manipulator, MouseManipulator, PointerManipulator, Clickable): see README.md.
using System;

namespace UnityEngine.UIElements
{
    public enum MouseButton
    {
        LeftMouse = 0,
        RightMouse = 1,
        MiddleMouse = 2,
    }

    public interface IManipulator
    {
        VisualElement target { get; set; }
    }

    public abstract class Manipulator : IManipulator
    {
        private VisualElement _target;

        protected abstract void RegisterCallbacksOnTarget();

        protected abstract void UnregisterCallbacksFromTarget();

        public VisualElement target
        {
            get => _target;
            set
            {
                if (_target != null)
                {
                    UnregisterCallbacksFromTarget();
                }

                _target = value;
                if (_target != null)
                {
                    RegisterCallbacksOnTarget();
                }
            }
        }
    }

    public abstract class MouseManipulator : Manipulator
    {
    }

    public abstract class PointerManipulator : MouseManipulator
    {
    }

    // Calls clicked when the left button goes down and then up on the target.
    public class Clickable : PointerManipulator
    {
        private bool _active;

        public Clickable(Action handler)
        {
            if (handler != null)
            {
                clicked += handler;
            }
        }

        public event Action clicked;

        protected override void RegisterCallbacksOnTarget()
        {
            target.RegisterCallback<PointerDownEvent>(OnPointerDown);
            target.RegisterCallback<PointerUpEvent>(OnPointerUp);
        }

        protected override void UnregisterCallbacksFromTarget()
        {
            target.UnregisterCallback<PointerDownEvent>(OnPointerDown);
            target.UnregisterCallback<PointerUpEvent>(OnPointerUp);
            _active = false;
        }

        /// <summary>
        /// Unity's Clickable captures the pointer on press and invokes clicked on release only
        /// while the pointer is over the target. This stub captures nothing, so the up must reach
        /// the target itself, or else _active stays set.
        /// </summary>
        private void OnPointerDown(PointerDownEvent evt)
        {
            if (evt.button == (int)MouseButton.LeftMouse && target.enabledInHierarchy)
            {
                _active = true;
                evt.StopPropagation();
            }
        }

        private void OnPointerUp(PointerUpEvent evt)
        {
            if (!_active || evt.button != (int)MouseButton.LeftMouse)
            {
                return;
            }

            _active = false;
            if (target.enabledInHierarchy)
            {
                clicked?.Invoke();
            }

            evt.StopPropagation();
        }
    }
}
