// Stand-in for the Unity engine: a UI canvas. No rendering: it only marks the root of a UI hierarchy; as a root
// object it is a Screen Space Overlay canvas covering the fixed screen (see RectTransform).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }
}
