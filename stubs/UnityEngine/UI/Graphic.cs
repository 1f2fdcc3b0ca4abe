// Stand-in for the Unity engine: the base of UI graphics. No rendering: a graphic keeps its state and is a
// pointer target of the GraphicRaycaster; nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
