using UnityEngine;

namespace Assets.Scripts.Map
{
    /// <summary>
    /// The fog over one node: FogType.Fog until the cell has been seen, then FogType.Clear for good.
    /// </summary>
    public class Fog : MonoBehaviour
    {
        public FogType FogType = FogType.Fog;

        public FogType GetFogType()
        {
            return FogType;
        }
    }
}
