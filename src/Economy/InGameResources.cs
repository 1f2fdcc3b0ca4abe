using System.Collections.Generic;
using Assets.Scripts.Supplies;

namespace Assets.Scripts.Economy
{
    /// <summary>
    /// An amount of gold and wood: a price, a peasant's load or a player's stock.
    /// </summary>
    public class InGameResources
    {
        private readonly Dictionary<EResourceType, int> _amounts = new Dictionary<EResourceType, int>();

        public InGameResources() : this(0, 0)
        {
        }

        /// <summary>
        /// Wood comes first, as in the unit templates' (Wood, Gold).
        /// </summary>
        public InGameResources(int wood, int gold)
        {
            _amounts[EResourceType.WOOD] = wood;
            _amounts[EResourceType.GOLD] = gold;
        }

        public int this[EResourceType resourceType]
        {
            get { return _amounts[resourceType]; }
            set { _amounts[resourceType] = value; }
        }
    }
}
