// Stand-in for the Unity engine: a UI image. No rendering: it keeps its sprite and colour; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
