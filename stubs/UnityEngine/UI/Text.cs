// Stand-in for the Unity engine: a UI text. No rendering: it keeps its text and settings (rich-text tags stay in
// the string); nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string _text = "";

        public string text { get { return _text; } set { _text = value ?? ""; } }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
    }
}
