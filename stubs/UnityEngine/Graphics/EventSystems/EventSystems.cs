// Stand-in for Unity (UnityEngine.EventSystems): the handler interfaces and event data, see README.md.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        /// <summary>
        /// Only the button is kept here, while Unity's PointerEventData also carries position,
        /// delta and raycast data.
        /// </summary>
        public InputButton button { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
