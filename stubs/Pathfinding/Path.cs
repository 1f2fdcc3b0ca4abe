// Replacement for the A* Pathfinding Project, handing on to the game's own grid A*
// (Map.Instance.PathFinder.Search).
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>
    /// A Seeker's answer: the cell centres from the start cell to the end cell, one tile per step,
    /// or error when there is no route.
    /// </summary>
    public class Path
    {
        public bool error;
        public List<Vector3> vectorPath = new List<Vector3>();
    }
}
