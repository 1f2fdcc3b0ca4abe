using Assets.Scripts.Map;
using Assets.Scripts.Objects;
using UnityEngine;

namespace Assets.Scripts.Supplies
{
    /// <summary>
    /// A tree on the map that peasants chop for wood. When its wood is gone it is felled: a stump
    /// takes its place and its cell becomes walkable.
    /// </summary>
    public class Tree : Placeable
    {
        /// <summary>
        /// Wood left in the tree; a chopping peasant takes 1 each second.
        /// </summary>
        public int Capacity = 100;

        /// <summary>
        /// Takes amount from the tree and returns what is left. The call that takes the last wood
        /// fells the tree.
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
                _fell();
            }

            return Capacity;
        }

        private void _fell()
        {
            // Cleared now, so the peasants' GameEntity checks and the search for trees skip it at
            // once; the object itself goes at the end of the frame.
            foreach (Node node in Map.Map.Instance.GetObjectNodes(gameObject, Node))
            {
                node.GameEntity = null;
            }

            GameObject stump = new GameObject();
            stump.name = "ChoppedTree";
            stump.transform.position = transform.position;
            stump.AddComponent<SpriteRenderer>();
            stump.AddComponent<ChoppedTree>();
            Map.Map.Instance.PlaceDecoration(stump, Node);

            // As for an opened door, the graph is updated over the bounds once the collider is off.
            Pathfinding.GraphUpdateObject colliderUpdate = new Pathfinding.GraphUpdateObject(BoxCollider.bounds);
            BoxCollider.enabled = false;
            AstarPath.active.UpdateGraphs(colliderUpdate);

            Destroy(gameObject);
        }
    }
}
