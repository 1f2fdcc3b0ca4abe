// Stand-in for the Unity engine: one UI object under the pointer, as EventSystem.RaycastAll reports it.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        internal int depth;
    }
}
