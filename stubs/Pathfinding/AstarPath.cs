// Replacement for the A* Pathfinding Project, handing on to the game's own grid A*
// (Map.Instance.PathFinder.Search).
using Pathfinding;
using UnityEngine;

/// <summary>
/// The scene's pathfinder component; its Awake makes it the active one. The grid A* reads
/// walkability from the Map's nodes when it searches (a unit, building, door or pickup blocks
/// its node while it is there), so there is no graph to update and no penalty to keep:
/// UpdateGraphs does nothing.
/// </summary>
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public void Awake()
    {
        active = this;
    }

    public void UpdateGraphs(GraphUpdateObject ob)
    {
    }
}
