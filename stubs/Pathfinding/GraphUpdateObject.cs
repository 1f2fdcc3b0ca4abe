// Replacement for the A* Pathfinding Project, handing on to the game's own grid A*
// (Map.Instance.PathFinder.Search).
using UnityEngine;

namespace Pathfinding
{
    /// <summary>
    /// An area of the graph to update, with the penalty to add there. AstarPath.UpdateGraphs
    /// takes it and does nothing with it.
    /// </summary>
    public class GraphUpdateObject
    {
        public Bounds bounds;
        public int addPenalty;

        public GraphUpdateObject(Bounds b)
        {
            bounds = b;
        }
    }
}
