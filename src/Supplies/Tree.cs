using Assets.Scripts.Objects;
using UnityEngine;

namespace Assets.Scripts.Supplies
{
    /// <summary>
    /// A tree; a chopping peasant takes 1 wood each second. When the wood is gone a stump takes
    /// its place.
    /// </summary>
    public class Tree : Supply
    {
        public Tree()
        {
            Capacity = 100;
        }

        protected override void Empty()
        {
            base.Empty();

            GameObject stump = new GameObject();
            stump.name = "ChoppedTree";
            stump.transform.position = transform.position;
            stump.AddComponent<SpriteRenderer>();
            stump.AddComponent<ChoppedTree>();
            Map.Map.Instance.PlaceDecoration(stump, Node);
        }
    }
}
