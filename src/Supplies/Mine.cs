using Assets.Scripts.Map;
using UnityEngine;

namespace Assets.Scripts.Supplies
{
    /// <summary>
    /// A gold mine on the map. Peasants enter it and take gold until its capacity is gone; then
    /// it is removed and its cells become walkable.
    /// </summary>
    public class Mine : Placeable
    {
        /// <summary>
        /// Gold left in the mine; each trip of a peasant takes 10.
        /// </summary>
        public int Capacity = 10000;

        /// <summary>
        /// Takes amount from the mine and returns what is left. The call that takes the last gold
        /// removes the mine, which ends MineBehavior.
        /// </summary>
        public int DecrementAndReturnCapacity(uint amount)
        {
            if (Capacity > amount)
            {
                Capacity -= (int)amount;
            }
            else if (Capacity > 0)
            {
                Capacity = 0;
                _collapse();
            }

            return Capacity;
        }

        private void _collapse()
        {
            foreach (Node node in Map.Map.Instance.GetObjectNodes(gameObject, Node))
            {
                node.GameEntity = null;
            }

            Pathfinding.GraphUpdateObject colliderUpdate = new Pathfinding.GraphUpdateObject(BoxCollider.bounds);
            BoxCollider.enabled = false;
            AstarPath.active.UpdateGraphs(colliderUpdate);

            Destroy(gameObject);
        }
    }
}
