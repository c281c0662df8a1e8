/*
 * Tracks what the pointer is over. Hover over world entities is pushed in through the MouseOver
 * setters, each into its own flag, while hover over UI is polled every frame from Unity's event
 * system into a reactive property. MouseIsOverColliderOrUI is true when any of these flags is.
 * Only the UI flag can be observed; the others are plain properties.
 */
using System;
using UniRx;
using UnityEngine.EventSystems;

namespace RALVALOR.Core.UI
{
    public interface IUIService
    {
        bool MouseIsOverUI { get; }
        bool MouseIsOverAgent { get; }
        bool MouseIsOverBuilding { get; }
        bool MouseIsOverPlaceBuilding { get; }
        bool MouseIsOverCaravan { get; }
        bool MouseIsOverWorldUI { get; }
        bool MouseIsOverLocustHive { get; }

        /// <summary>
        /// Over the UI or over one of the world's entities that take clicks.
        /// </summary>
        bool MouseIsOverColliderOrUI { get; }

        void MouseOverAgent(bool hovered);
        void MouseOverBuilding(bool hovered);
        void MouseOverPlaceBuilding(bool hovered);
        void MouseOverCaravan(bool hovered);
        void MouseOverWorldUI(bool hovered);
        void MouseOverLocustHive(bool hovered);

        IObservable<bool> OnMouseIsOverUIChangedAsObservable();
    }

    /// <summary>
    /// What the pointer is over; the world's entities tell it while the player hovers them, the scene's event system
    /// each frame whether the UI is under it.
    /// </summary>
    public class UIService : IUIService
    {
        private readonly ReactiveProperty<bool> _mouseIsOverUI = new(false);

        public UIService()
        {
            // Writes the flag every frame; the ReactiveProperty emits only when the value differs,
            // so observers see changes rather than every frame. A scene without an EventSystem
            // counts as not over UI.
            Observable.EveryUpdate()
                .Subscribe(_ => _mouseIsOverUI.Value = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject());
        }

        public bool MouseIsOverUI => _mouseIsOverUI.Value;

        /// <summary>
        /// Each hover flag holds the last value passed to its MouseOver setter; nothing here resets
        /// it.
        /// </summary>
        public bool MouseIsOverAgent { get; private set; }

        public bool MouseIsOverBuilding { get; private set; }

        public bool MouseIsOverPlaceBuilding { get; private set; }

        public bool MouseIsOverCaravan { get; private set; }

        public bool MouseIsOverWorldUI { get; private set; }

        public bool MouseIsOverLocustHive { get; private set; }

        public bool MouseIsOverColliderOrUI => MouseIsOverUI || MouseIsOverAgent || MouseIsOverBuilding || MouseIsOverPlaceBuilding
                                               || MouseIsOverCaravan || MouseIsOverWorldUI || MouseIsOverLocustHive;

        public void MouseOverAgent(bool hovered) => MouseIsOverAgent = hovered;

        public void MouseOverBuilding(bool hovered) => MouseIsOverBuilding = hovered;

        public void MouseOverPlaceBuilding(bool hovered) => MouseIsOverPlaceBuilding = hovered;

        public void MouseOverCaravan(bool hovered) => MouseIsOverCaravan = hovered;

        public void MouseOverWorldUI(bool hovered) => MouseIsOverWorldUI = hovered;

        public void MouseOverLocustHive(bool hovered) => MouseIsOverLocustHive = hovered;

        /// <summary>
        /// Emits the current value on subscription, then each change found by the per-frame poll.
        /// </summary>
        public IObservable<bool> OnMouseIsOverUIChangedAsObservable() => _mouseIsOverUI;
    }
}
