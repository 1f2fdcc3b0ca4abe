// Replacement for the A* Pathfinding Project, handing on to the game's own grid A*
// (Map.Instance.PathFinder.Search).
namespace Pathfinding
{
    /// <summary>
    /// Named by a delegate in PathfindingEnums.cs; nothing else uses it.
    /// </summary>
    public class GraphNode
    {
    }
}
