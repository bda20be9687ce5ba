// Plain stand-in for UnityEngine.EventSystems: the pointer handlers a UI element implements; the host calls them
// on the element under the pointer, as Unity's event system would.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
