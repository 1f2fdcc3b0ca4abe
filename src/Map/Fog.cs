using UnityEngine;

namespace Assets.Scripts.Map
{
    /// <summary>
    /// The fog over one node: FT.Fog until the cell has been seen, then FT.Clear for good.
    /// </summary>
    public class Fog : MonoBehaviour
    {
        public FT FogType = FT.Fog;

        public FT GetFogType()
        {
            return FogType;
        }
    }
}
