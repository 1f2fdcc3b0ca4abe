namespace Assets.Scripts
{
    /// <summary>
    /// Map object that is not selectable, stacked with others on a node. Its weight is its place in
    /// the node's stack (1 for the first) and decides which of them draws on top.
    /// </summary>
    public class Decoration : Placeable
    {
        public int Weight;

        /// <summary>
        /// Set when the object keeps a sorting order of its own (Pickable draws at 100).
        /// </summary>
        public bool BlockSorting;

        public new void Awake()
        {
            base.Awake();
            // Subclasses that keep the inherited player play it on this object.
            AnimPlayer.SetGameObject(gameObject);
        }

        public void SetWeight(int weight)
        {
            Weight = weight;
            RecalculateSortingOrder();
        }

        /// <summary>
        /// The position-based order of Placeable, plus the weight, so later decorations on a node
        /// draw above earlier ones.
        /// </summary>
        public override void RecalculateSortingOrder()
        {
            if (BlockSorting)
            {
                return;
            }

            base.RecalculateSortingOrder();
            if (SpriteRenderer != null)
            {
                SpriteRenderer.sortingOrder += Weight;
            }
        }
    }
}
