using Assets.Scripts.Map;

namespace Assets.Scripts.Supplies
{
    /// <summary>
    /// A tree or a mine on the map. Peasants take from it until its capacity is gone; then it is
    /// removed and its cells become walkable.
    /// </summary>
    public abstract class Supply : Placeable
    {
        public int Capacity;

        /// <summary>
        /// Takes amount and returns what is left. The call that takes the last of it removes the
        /// object, which ends ChopBehavior or MineBehavior.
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
                Empty();
            }

            return Capacity;
        }

        /// <summary>
        /// Clears the cells now, so the peasants' GameEntity checks and the search for trees skip
        /// them at once; the object itself goes at the end of the frame.
        /// </summary>
        protected virtual void Empty()
        {
            foreach (Node node in Map.Map.Instance.GetObjectNodes(gameObject, Node))
            {
                node.GameEntity = null;
            }

            // As for an opened door, the graph is updated over the bounds once the collider is off.
            Pathfinding.GraphUpdateObject colliderUpdate = new Pathfinding.GraphUpdateObject(BoxCollider.bounds);
            BoxCollider.enabled = false;
            AstarPath.active.UpdateGraphs(colliderUpdate);

            Destroy(gameObject);
        }
    }
}
