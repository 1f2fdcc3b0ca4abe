using Assets.Scripts.Buildings;
using Assets.Scripts.Supplies;

namespace Assets.Scripts.Economy
{
    /// <summary>
    /// One player's gold and wood, and the population the player uses against the limit that the
    /// player's buildings provide.
    /// </summary>
    public class ResourcesAndPopulationManager
    {
        private readonly Player _player;
        private readonly InGameResources _resources;

        public ResourcesAndPopulationManager(Player player, int gold, int wood)
        {
            _player = player;
            _resources = new InGameResources(wood, gold);
        }

        public int GetResourceStat(EResourceType resourceType)
        {
            return _resources[resourceType];
        }

        public void AddResource(EResourceType resourceType, int amount)
        {
            _resources[resourceType] += amount;
        }

        /// <summary>
        /// Takes the price only when the player has all of it; otherwise nothing is taken and it
        /// returns false.
        /// </summary>
        public bool Pay(InGameResources price)
        {
            if (_resources[EResourceType.GOLD] < price[EResourceType.GOLD] || _resources[EResourceType.WOOD] < price[EResourceType.WOOD])
            {
                return false;
            }

            _resources[EResourceType.GOLD] -= price[EResourceType.GOLD];
            _resources[EResourceType.WOOD] -= price[EResourceType.WOOD];
            return true;
        }

        /// <summary>
        /// Each unit of the player takes one place.
        /// </summary>
        public int GetUsedPopulationLimit()
        {
            return _player.GetUnits().Count;
        }

        /// <summary>
        /// The sum of what the player's population providers give (town hall 10, farm 5).
        /// </summary>
        public int GetPopulationLimit()
        {
            int limit = 0;
            foreach (Building building in _player.GetBuildings())
            {
                IPopulationProvider provider = building as IPopulationProvider;
                if (provider != null)
                {
                    limit += provider.GetProvidedPopulation();
                }
            }

            return limit;
        }
    }
}
