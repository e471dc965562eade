// Stand-in for Unity's UI and event system, not Unity itself: images and texts, and the pointer
// events of a touch screen, which the host sends.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;

        public Transform rectTransform
        {
            get { return transform; }
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }
}
