// Replacement for the A* Pathfinding Project, handing on to the game's own grid A*
// (Map.Instance.PathFinder.Search).
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Map;
using Assets.Scripts.Units;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Finds routes for the MovingObject it sits on and answers through the callback on a later
/// frame, never inside StartPath. As with the asset's Seeker, a new request drops the one still
/// pending, so only the latest callback is called.
/// </summary>
public class Seeker : MonoBehaviour
{
    private Path _pending;

    public void StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
    {
        Path path = new Path();
        _pending = path;
        StartCoroutine(Answer(path, start, end, callback));
    }

    private IEnumerator Answer(Path path, Vector3 start, Vector3 end, OnPathDelegate callback)
    {
        yield return null;
        if (path != _pending)
        {
            yield break;
        }

        // Search leaves out the start cell and gives null both for "already there" and for
        // "no route"; the path begins with the start cell, so one cell means already there.
        Node startNode = Map.Instance.GetNodeFromVector(start);
        LinkedList<Node> nodes = Map.Instance.PathFinder.Search(GetComponent<MovingObject>(), start, end);
        if (nodes == null && startNode != Map.Instance.GetNodeFromVector(end))
        {
            path.error = true;
        }
        else
        {
            path.vectorPath.Add(startNode.Position);
            if (nodes != null)
            {
                foreach (Node node in nodes)
                {
                    path.vectorPath.Add(node.Position);
                }
            }
        }

        callback(path);
    }
}
