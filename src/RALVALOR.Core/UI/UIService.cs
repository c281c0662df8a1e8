namespace RALVALOR.Core.UI
{
    public interface IUIService
    {
        bool MouseIsOverUI { get; }
        void MouseOverAgent(bool hovered);
        void MouseOverLocustHive(bool hovered);
    }

    /// <summary>
    /// What the pointer is over; the world's entities tell it while the player hovers them.
    /// </summary>
    public class UIService : IUIService
    {
        public bool MouseIsOverUI { get; private set; }

        public bool MouseIsOverAgent { get; private set; }

        public bool MouseIsOverLocustHive { get; private set; }

        public void MouseOverAgent(bool hovered)
        {
            MouseIsOverAgent = hovered;
        }

        public void MouseOverLocustHive(bool hovered)
        {
            MouseIsOverLocustHive = hovered;
        }
    }
}
