using UnityEngine;

namespace Assets.Scripts.Tiles
{
    /// <summary>
    /// A map piece whose look depends on its neighbours; the map sets updateContext to ask it to
    /// refresh from them.
    /// </summary>
    public abstract class AContextMutable : MonoBehaviour
    {
        public bool updateContext;
    }
}
