/*
 * Finds a route between two world positions on the Map grid with A*. Search turns both positions
 * into nodes, expands open nodes in the order the priority queue returns them, and records each
 * node's best predecessor in a table indexed by node position. When the end node is popped, the
 * route is rebuilt from that table. Costs are written onto the shared Node objects, so each search
 * overwrites G, H and F left by the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Map;
using Assets.Scripts.Units;
using UnityEngine;


namespace Assets.Scripts.PathFinder
{
    public class PathFinding
    {
        public Map.Map grid;
        /// <summary>
        /// The open nodes, ordered by NodeComparer. Both this queue and the predecessor table are
        /// fields reset at the start of every Search, so one instance serves one search at a time.
        /// </summary>
        PriorityQueue<Node> m_OrderedOpenSet = new PriorityQueue<Node>(new NodeComparer());
        /// <summary>
        /// Predecessor of each node, indexed [x, y] by its grid position, so positions must lie in
        /// 0..99 on both axes.
        /// </summary>
        Node[,] m_CameFrom = new Node[100, 100];

        /// <summary>
        /// Returns the nodes to walk, from the first step after the start through the end node.
        /// Returns null when both positions map to the same node or when the open set empties
        /// without reaching the end. movableObject only decides which neighbours
        /// GetAccessibleNeighbors offers.
        /// </summary>
        public LinkedList<Node> Search(MovingObject movableObject, Vector3 inStartVector, Vector3 inEndVector)
        {
            Node startNode = grid.GetNodeFromVector(inStartVector);
            Node endNode = grid.GetNodeFromVector(inEndVector);

            // start = the same as the end goal, don't need to move.
            if (startNode == endNode)
            {
                return null;
            }

            List<Node> current_neighbors = new List<Node>();
            List<Node> closedSet = new List<Node>();
            List<Node> openSet = new List<Node>();
            List<Node> nodesVisited = new List<Node>();

            // make sure we start with clean data (though these two are already handled on objects)
            closedSet.Clear();
            openSet.Clear();
            nodesVisited.Clear();

            // clean old map data, maybe it's better to keep it, but just cheaparino.
            m_CameFrom = new Node[100, 100];

            m_OrderedOpenSet.Clear();

            // setup startnode stats
            startNode.G = 0;
            startNode.H = Heuristic(startNode, endNode);
            startNode.F = startNode.H;

            // add nodes to pathfinding lists
            openSet.Add(startNode);
            m_OrderedOpenSet.Push(startNode);
            nodesVisited.Add(startNode);

            while (openSet.Count > 0)
            {
                var node = m_OrderedOpenSet.Pop();
                // if our current node is the same node as where we want to go, reconstruct path and go home
                if (node == endNode)
                {
                    // The table is read from the end node's parent: ReconstructPath yields
                    // start..parent, then the end is appended and the start dropped. Example:
                    // start A, then B, end C gives [A, B], then [A, B, C], then [B, C].
                    var path = ReconstructPath(m_CameFrom, m_CameFrom[(int) endNode.Position.x, (int) endNode.Position.y]);
                    path.AddLast(endNode);
                    //remove 1st node because this is where we currently are
                    path.RemoveFirst();
                    return path;
                }

                // close node
                openSet.Remove(node);
                closedSet.Add(node);

                //get neighbors mate

                current_neighbors = grid.GetAccessibleNeighbors(movableObject, node);

                for (int i = 0; i < current_neighbors.Count; i++)
                {
                    Node neighbor = current_neighbors.ElementAt(i);
                    if (neighbor == null)
                        continue;
                    // Closed nodes are final. Skipping them also means the start never gets a
                    // predecessor, which is what ends ReconstructPathRecursive.
                    if (closedSet.Contains(neighbor))
                        continue;
                    bool tentative_is_better;
                    // Example: a node with G 2 and a diagonal neighbour gives 2 + 1.414 = 3.414.
                    var tentativeGScore = node.G + NeighborDistance(node, neighbor);
                    bool newlyQueued = false;

                    // A node not yet open is always accepted; an open one is accepted only when
                    // the new cost beats its stored G.
                    if (!openSet.Contains(neighbor))
                    {
                        openSet.Add(neighbor);
                        tentative_is_better = true;
                        newlyQueued = true;
                    }
                    else if (tentativeGScore < neighbor.G) //update
                    {
                        tentative_is_better = true;
                    }
                    else
                    {
                        tentative_is_better = false;
                    }
                    //dont forget to update
                    if (tentative_is_better == true)
                    {
                        m_CameFrom[(int) neighbor.Position.x, (int) neighbor.Position.y] = node;
                        if (!nodesVisited.Contains(neighbor))
                            nodesVisited.Add(neighbor);
                        neighbor.G = tentativeGScore;
                        neighbor.H = Heuristic(neighbor, endNode);
                        neighbor.F = neighbor.G + neighbor.H;
                        if (newlyQueued == true)
                        {
                            m_OrderedOpenSet.Push(neighbor);
                        }
                        else
                        {
                            // The node is already queued with a higher cost, so the queue reorders
                            // it instead of holding a duplicate.
                            m_OrderedOpenSet.Update(neighbor);
                        }
                    }
                }
            } //end search
            return null;
        }

        /// <summary>
        /// Straight-line distance on grid coordinates: from (1, 1) to (4, 5) it is sqrt(9 + 16) =
        /// 5.
        /// </summary>
        protected virtual double Heuristic(Node inStart, Node inEnd)
        {

            return Math.Sqrt((inStart.Position.x - inEnd.Position.x)*(inStart.Position.x - inEnd.Position.x) + (inStart.Position.y - inEnd.Position.y)*(inStart.Position.y - inEnd.Position.y));

        }

        protected double NeighborDistance(Node inStart, Node inEnd)
        {
            int x = Math.Abs((int)inStart.Position.x - (int)inEnd.Position.x);
            int y = Math.Abs((int)inStart.Position.y - (int)inEnd.Position.y);
            // Keys on the sum of absolute steps on x and y. (3,4) to (4,4) sums 1 and costs 1,
            // (3,4) to (4,5) sums 2 and costs about 1.414, and any sum above 2 throws.
            switch (x + y)
            {
                case 1:
                    return 1;
                case 2:
                    return Math.Sqrt(2);
                case 0:
                    return 0;
            }
            throw new ApplicationException();
        }

        ///<summary>
        ///Make output node path to a doubly linked list
        ///</summary>
        private LinkedList<Node> ReconstructPath(Node[,] came_from, Node current_node)
        {
            LinkedList<Node> tempResult = new LinkedList<Node>();
            ReconstructPathRecursive(came_from, current_node, tempResult);
            return tempResult;
        }

        /// <summary>
        /// Recurses to the node with no predecessor before appending, so nodes come out in
        /// start-to-end order. Recursion depth equals route length.
        /// </summary>
        private void ReconstructPathRecursive(Node[,] came_from, Node current_node, LinkedList<Node> result)
        {
            var parent = came_from[(int)current_node.Position.x, (int)current_node.Position.y];
            if (parent != null)
            {
                ReconstructPathRecursive(came_from, parent, result);
                result.AddLast(current_node);
            }
            else
                result.AddLast(current_node);
        }
    }
}
