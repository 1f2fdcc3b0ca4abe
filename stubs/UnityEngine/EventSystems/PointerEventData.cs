// Stand-in for the Unity engine: the pointer data handed to UI event handlers (position in screen pixels).
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }
}
