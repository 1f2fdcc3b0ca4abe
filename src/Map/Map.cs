/*
 * Keeps the level's grid of Node cells as a singleton MonoBehaviour and places tiles, decorations
 * and objects on it. Awake sets Instance, gives the pathfinder this grid and calls Reconstruct,
 * which builds one node per cell and assigns each child of the map's transform to a node according
 * to its layer. An object wider or taller than one cell covers a footprint worked out by
 * CastPlaceObject and GetObjectNodes. The lookup helpers read each node's GameEntity and
 * walkability to find rings around a node, the nearest free cell, and the nearest reachable object
 * or building. The editor methods place or erase objects under the mouse and parent them to the
 * map, so a later Reconstruct finds them again.
 */
namespace Assets.Scripts.Map
{
    using Assets.Scripts.Buildings;
    using Assets.Scripts.PathFinder;
    using Assets.Scripts.Tiles;
    using Assets.Scripts.Units;
    using UnityEngine;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Map class represents all component of the map and methods to work with it.
    /// </summary>
    [ExecuteInEditMode]
    public class Map : MonoBehaviour
    {
        /// <summary>
        /// The Instance of the class (because of it is singleton).
        /// </summary>
        public static Map Instance;

        /// <summary>
        /// The nodes of the map.
        /// </summary>
        public Node[,] nodes;

        /// <summary>
        /// Describes what place does Node occupy on the map: rows and columns.
        /// </summary>
        public int Columns = 100, Rows = 100;

        /// <summary>
        /// The pathfinder.
        /// </summary>
        public PathFinding PathFinder { get; internal set; }

        /// <summary>
        /// The Awake is called by unity when scene is loaded (before all scripts are instantiated).
        /// </summary>
        public void Awake()
        {
            // Instance is set first because IsObjectPlaceable and other scripts reach the grid
            // through it; with ExecuteInEditMode this also runs in the editor.
            Instance = this;
            PathFinder = new PathFinding();
            // The pathfinder holds this Map as its grid, and the nodes it reads are built on the
            // next line.
            PathFinder.grid = this;
            this.Reconstruct();
        }

        /// <summary>
        /// Reconstructs the map and all nodes.
        /// </summary>
        public void Reconstruct()
        {
            // Set all nodes
            this.nodes = new Node[Columns, Rows];
            // Cell (x, y) gets Center (x, y) and Position (x + 0.5, y + 0.5) from the Node
            // constructor.
            for (int x = 0; x < Columns; x++)
            {
                for (int y = 0; y < Rows; y++)
                {
                    Node node = new Node(new Vector3(x, y, 0));
                    this.nodes[x, y] = node;
                }
            }

            // Place objects to their initial location
            foreach (Transform child in this.transform)
            {
                // A child outside the grid has no node; it is left where it is.
                Node node = this.GetNodeFromVector(child.transform.position);
                if (node == null)
                {
                    continue;
                }

                // Layer 8 - Tiles
                // Layer 4 - Water
                if (child.gameObject.layer == 8 || child.gameObject.layer == 4)
                {
                    // SetTile stores the tile and also snaps it to the cell's Position.
                    node.SetTile(child.gameObject);
                }
                else if (child.gameObject.layer == 12)
                {
                    // A decoration goes into each covered node's Decorations but never sets
                    // GameEntity, so it does not change IsWalkable.
                    PlaceDecoration(child.gameObject, node);
                }
                else
                {
                    // Any other layer becomes the GameEntity of every covered cell and must carry
                    // a Placeable component.
                    PlaceObject(child.gameObject, node);
                }
            }
        }

        /// <summary>
        /// Sets updateContext on every node's Tile. Every cell of Columns by Rows must already have
        /// a node with a tile, because neither is checked for null here.
        /// </summary>
        public void RegenerateContext()
        {
            for (int x = 0; x < Columns; x++)
            {
                for (int y = 0; y < Rows; y++)
                {
                    Node node = this.GetNode(x, y);
                    node.Tile.updateContext = true;
                }
            }
        }

        /// <summary>
        /// Builds the map with specific size and default tile.
        /// </summary>
        /// <param name="newColumns">New columns.</param>
        /// <param name="newRows">New rows.</param>
        /// <param name="defaultTile">Default tile.</param>
        public void BuildMap(int newColumns, int newRows, GameObject defaultTile)
        {
            // Columns and Rows change before the new array is made, so GetNode's bounds match it;
            // the foreach below still walks the old array, whatever its size.
            this.Columns = newColumns;
            this.Rows = newRows;
            // The old tile objects go with the nodes they belong to, so no earlier build's tiles
            // stay under this transform.
            if (this.nodes != null)
            {
                foreach (Node oldNode in this.nodes)
                {
                    if (oldNode.Tile != null)
                    {
                        // DestroyImmediate is needed because this also runs in the editor, where
                        // Destroy is not allowed.
                        DestroyImmediate(oldNode.Tile.gameObject);
                    }
                }
            }
            this.nodes = new Node[Columns, Rows];

            for (int x = 0; x < Columns; x++)
            {
                for (int y = 0; y < Rows; y++)
                {
                    Node node = new Node(new Vector3(x, y, 0));
                    // The tile is spawned at Center and then moved to Position by SetTile.
                    // Parenting it to the map makes it a child that Reconstruct visits.
                    GameObject newTile = Instantiate(defaultTile, node.Center, Quaternion.identity);
                    node.SetTile(newTile);
                    node.Tile.transform.parent = transform;
                    this.nodes[x, y] = node;
                }
            }
        }

        /// <summary>
        /// Casts the place object.
        /// </summary>
        /// <param name="gameObject">Game object.</param>
        /// <param name="node">Node.</param>
        public Vector3 CastPlaceObject(GameObject gameObject, Node node)
        {
            // With no node the result is Vector3.up, not a cell position.
            if (node == null)
            {
                return Vector3.up;
            }

            var placeable = gameObject.GetComponent<Placeable>();
            float x, y;

            // An odd size centres on the middle of the cell (Position, x + 0.5) and an even size
            // on the grid corner (Center, x). On cell 5, width 3 gives 5.5 and width 2 gives 5;
            // GetObjectNodes turns these into columns 4 to 6 and 4 to 5.
            if (placeable.Width % 2 == 1)
            {
                x = node.Position.x;
            }
            else
            {
                x = node.Center.x;
            }

            if (placeable.Height % 2 == 1)
            {
                y = node.Position.y;
            }
            else
            {
                y = node.Center.y;
            }

            return new Vector3(x, y, 0);
        }

        public void PlaceDecoration(GameObject gameObject, Node node)
        {
            // The Placeable keeps the anchor node, and the decoration is added to every cell of
            // its footprint. AddDecoration moves it to each cell's Position in turn and sets its
            // weight from that cell's decoration count.
            gameObject.GetComponent<Placeable>().Node = node;
            var nodes = GetObjectNodes(gameObject, node);
            foreach (var cell in nodes)
            {
                cell.AddDecoration(gameObject);
            }
        }

        public void PlaceObject(GameObject gameObject, Node node)
        {
            // The sorting order is worked out from the anchor Position, and GetObjectNodes then
            // moves objects larger than one cell to their cast position.
            gameObject.transform.position = node.Position;
            gameObject.GetComponent<Placeable>().RecalculateSortingOrder();
            gameObject.GetComponent<Placeable>().Node = node;
            var nodes = GetObjectNodes(gameObject, node);
            foreach (Node cell in nodes)
            {
                // Every covered cell points at the same object, so all of them stop being walkable
                // when its Placeable is Blocking.
                cell.GameEntity = gameObject;
            }
        }

        public void PlaceTile(GameObject gameObject, Node node)
        {
            gameObject.GetComponent<Placeable>().Node = node;
            gameObject.transform.position = node.Position;
            // The old tile's whole GameObject goes, not just its Tile component.
            if (node.Tile != null)
            {
                // Unlike the DestroyImmediate used in BuildMap and PlaceEditorTile, Destroy
                // removes the old object only at the end of the frame.
                Destroy(node.Tile.gameObject);
            }
            node.SetTile(gameObject);
        }

        /// <summary>
        /// Returns true for an empty list and false at the first node whose IsWalkable is false.
        /// </summary>
        public bool CheckNodesAvailability(List<Node> nodes)
        {
            foreach (Node node in nodes)
            {
                if (!node.IsWalkable())
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsObjectPlaceable(GameObject placeableObject, Node node)
        {
            var nodes = Instance.GetObjectNodes(placeableObject, node);
            // A 2 by 3 object needs all 6 cells on the grid and walkable. A size containing 0
            // gives a product of 0, so only the walkability of the single returned node counts.
            var placeable = placeableObject.GetComponent<Placeable>();
            // Cells off the grid are left out of nodes, so a shorter list means the object hangs
            // off the map.
            return nodes.Count >= placeable.Width * placeable.Height && Instance.CheckNodesAvailability(nodes);
        }

        /// <summary>
        /// Lists the cells an object covers when anchored at node. A null object gives an empty
        /// list, and a size with a 0 or of 1 by 1 gives just node, even a null one. A larger object
        /// with a null node gives an empty list. As a side effect, larger objects are moved to the
        /// cast position, even when the caller is only IsObjectPlaceable checking a spot.
        /// </summary>
        public List<Node> GetObjectNodes(GameObject gameObject, Node node)
        {
            var nodes = new List<Node>();
            if (gameObject == null)
            {
                return nodes;
            }

            var placeableObject = gameObject.GetComponent<Placeable>();

            if (placeableObject.Width == 0 || placeableObject.Height == 0)
            {
                nodes.Add(node);
                return nodes;
            }

            if (placeableObject.Width == 1 && placeableObject.Height == 1)
            {
                nodes.Add(node);
                return nodes;
            }

            if (node == null)
            {
                return nodes;
            }

            placeableObject.transform.position = CastPlaceObject(gameObject, node);
            // The start is the cast position minus half the size (integer division), truncated to
            // a cell. Width 3 on cell 5 gives (int)(5.5 - 1) = 4, and width 2 gives (int)(5 - 1) =
            // 4.
            float startX = (int)(placeableObject.transform.position.x - placeableObject.Width / 2);
            float startY = (int)(placeableObject.transform.position.y - placeableObject.Height / 2);

            for (float i = startX; i < startX + placeableObject.Width; i++)
            {
                for (float j = startY; j < startY + placeableObject.Height; j++)
                {
                    var cell = GetNodeFromVector(new Vector3(i, j, 0));
                    if (cell != null)
                    {
                        nodes.Add(cell);
                    }
                }
            }

            return nodes;
        }

        public void MoveObject(GameObject gameObject, Node fromNode, Node toNode)
        {
            // The footprint is worked out at fromNode, so larger objects are also moved back to
            // fromNode's cast position here.
            var nodes = GetObjectNodes(gameObject, fromNode);
            foreach (var node in nodes)
            {
                node.GameEntity = null;
            }

            fromNode.GameEntity = null;
            // Only toNode receives the object, whatever its size, and it becomes the Placeable's
            // anchor.
            toNode.GameEntity = gameObject;
            gameObject.GetComponent<Placeable>().Node = toNode;
        }

        public Node GetNodeFromVector(Vector3 position)
        {
            // Casting truncates toward zero, so a position of 3.9 gives column 3.
            int x = (int)position.x;
            int y = (int)position.y;
            return GetNode(x, y);
        }

        /// <summary>
        /// Returns Node with specific coordinates. If there are no Node on specific place, returns null.
        /// </summary>
        /// <returns>The node.</returns>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public Node GetNode(int x, int y)
        {
            // Until Reconstruct or BuildMap has made the array, every lookup returns null.
            if (nodes == null)
            {
                return null;
            }

            // Valid indices run from 0 to Columns - 1 and from 0 to Rows - 1.
            if (x >= 0 && x < Columns && y >= 0 && y < Rows)
            {
                return nodes[x, y];
            }

            return null;
        }

        /// <summary>
        /// Returns Nodes in specifc distance.
        /// </summary>
        /// <returns>Nodes.</returns>
        /// <param name="node">Start node.</param>
        /// <param name="distance">Distance.</param>
        public List<Node> NodesInDistance(Node node, float distance)
        {
            Node tempNode = null;
            int x = (int)node.Position.x;
            int y = (int)node.Position.y;
            // The box holds (2d + 1) squared cells for d = (int)distance, and only cells whose
            // Position is strictly closer than distance are kept. For distance 2 that is 9 of the
            // 25 cells: the node, its 4 sides and its 4 diagonals (about 1.41 away), but no cell 2
            // away.
            var nodes = new List<Node>((1 + (int)distance * 2) * (1 + (int)distance * 2));
            for (int i = x - (int)distance; i < 1 + x + (int)distance; i++)
            {
                for (int j = y - (int)distance; j < 1 + y + (int)distance; j++)
                {
                    tempNode = GetNode(i, j);
                    if (tempNode != null && Vector3.Distance(tempNode.Position, node.Position) < distance)
                    {
                        nodes.Add(tempNode);
                    }
                }
            }

            return nodes;
        }

        public List<Node> BoundNodes(Node node, int distance)
        {
            // A 1 by 1 body: cells from x - distance to x + distance in each direction, the node
            // included.
            return _boundNodes(node, 1, 1, distance);
        }

        public List<Node> ObjectBoundNodes(Node node, int distance)
        {
            int width = 1;
            int height = 1;

            // An empty cell has no object to ring around, so the result is empty.
            if (node.GameEntity == null)
            {
                return new List<Node>();
            }

            if (node.GameEntity.GetComponent<Placeable>() != null)
            {
                width = node.GameEntity.GetComponent<Placeable>().Width;
                height = node.GameEntity.GetComponent<Placeable>().Height;

                // A size of 0 counts as 1, so the box still has a body.
                if (width == 0)
                {
                    width = 1;
                }

                if (height == 0)
                {
                    height = 1;
                }
            }

            return _boundNodes(node, width, height, distance);
        }

        private List<Node> _boundNodes(Node node, int width, int height, int distance)
        {
            var nodes = new List<Node>();
            int x = (int)node.Position.x;
            int y = (int)node.Position.y;
            // For a larger object the box starts at the footprint's first cell. Width 3 or width 2
            // on cell 5 both give Ceil(5.5 - 1) - 1 = 4, matching GetObjectNodes. The loops then
            // add distance cells on each side, so the footprint itself is included.
            if (width != 1 || height != 1)
            {
                x = (int)Mathf.Ceil(node.Position.x - width / 2);
                y = (int)Mathf.Ceil(node.Position.y - height / 2);
                x--;
                y--;
            }

            // Off-grid cells are skipped, so boxes at the map edge are smaller.
            for (int i = x - distance; i < width + x + distance; i++)
            {
                for (int j = y - distance; j < height + y + distance; j++)
                {
                    Node targetNode = GetNode(i, j);
                    if (targetNode != null)
                    {
                        nodes.Add(targetNode);
                    }
                }
            }

            return nodes;
        }

        /// <summary>
        /// Finds the closest free node.
        /// </summary>
        /// <returns>The closest free node.</returns>
        /// <param name="node">Start node.</param>
        /// <param name="maxRange">Maximum range.</param>
        public Node FindClosestFreeNodeFrom(Node node, int maxRange, Node from)
        {
            // Until minNode is set, minDistance holds no distance yet.
            float minDistance = 0;
            Node minNode = null;

            // A walkable start is returned as it is. Otherwise the start must hold a GameEntity,
            // because IsWalkable is true for an empty node, so ObjectBoundNodes gives a real box.
            if (node.IsWalkable())
            {
                return node;
            }

            // The ring grows by one cell per pass. Each pass keeps the walkable node nearest to
            // from, and the first pass that finds any walkable node ends the search. Boxes include
            // the inner rings, so those cells are compared again. Returns null when nothing within
            // maxRange is walkable.
            for (int i = 1; i <= maxRange; i++)
            {
                var nodes = ObjectBoundNodes(node, i);
                foreach (var anotherNode in nodes)
                {
                    if (anotherNode.IsWalkable())
                    {
                        float calculatedDistance = Vector3.Distance(anotherNode.Position, from.Position);

                        if (minNode == null)
                        {
                            minDistance = calculatedDistance;
                            minNode = anotherNode;
                        }
                        else if (calculatedDistance < minDistance)
                        {
                            minDistance = calculatedDistance;
                            minNode = anotherNode;
                        }
                    }
                }

                if (minNode != null)
                {
                    return minNode;
                }
            }

            return null;
        }

        public Node FindClosestFreeNode(Node node, int maxRange)
        {
            if (node.IsWalkable())
            {
                return node;
            }

            // Unlike FindClosestFreeNodeFrom, this returns the first walkable node in box order,
            // not the nearest one.
            for (int i = 1; i <= maxRange; i++)
            {
                var nodes = ObjectBoundNodes(node, i);
                foreach (var anotherNode in nodes)
                {
                    if (anotherNode.IsWalkable() && anotherNode.Position != node.Position)
                    {
                        return anotherNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The start node is not returned early, even if it is walkable. Inner rings are scanned
        /// again inside outer ones; a node already taken is not added again.
        /// </summary>
        public List<Node> FindClosestFreeNodes(Node node, int maxRange, int count)
        {
            List<Node> outputNodes = new List<Node>();

            // A start node with no GameEntity gets empty boxes and so an empty result. Fewer than
            // count nodes come back when maxRange runs out.
            for (int i = 1; i <= maxRange; i++)
            {
                var nodes = ObjectBoundNodes(node, i);
                foreach (var anotherNode in nodes)
                {
                    if (anotherNode.IsWalkable() && anotherNode.Position != node.Position && !outputNodes.Contains(anotherNode))
                    {
                        outputNodes.Add(anotherNode);
                        if (outputNodes.Count == count)
                        {
                            return outputNodes;
                        }
                    }
                }
            }

            return outputNodes;
        }

        /// <summary>
        /// Checks the 8 surrounding cells, diagonals included, and reuses the node parameter for
        /// each neighbour. A neighbour counts when it is on the grid, walkable, has a tile, and its
        /// tile type is walkable for the moving object.
        /// </summary>
        public List<Node> GetAccessibleNeighbors(MovingObject movableObject, Node node)
        {
            List<Node> accessibleNodes = new List<Node>();
            var x = (int)node.Position.x;
            var y = (int)node.Position.y;

            for (int xOffset = -1; xOffset <= 1; xOffset++)
            {
                for (int yOffset = -1; yOffset <= 1; yOffset++)
                {
                    if (xOffset == 0 && yOffset == 0)
                    {
                        continue;
                    }

                    node = GetNode(x + xOffset, y + yOffset);
                    if (
                        node != null
                        && node.IsWalkable()
                        && node.Tile != null
                        && movableObject.isTileTypeWalkable(node.Tile.GetTileType()))
                    {
                        accessibleNodes.Add(node);
                    }
                }
            }

            return accessibleNodes;
        }

        public NodeAccess FindClosestAccessibleObject<T>(MovingObject movingObject, Node aroundNode, Vector3 from, int maxRange)
            where T : Placeable
        {
            NodeAccess nodeAccess = new NodeAccess();

            for (int i = 1; i <= maxRange; i++)
            {
                List<Node> nodes = BoundNodes(aroundNode, i);
                // Each box is sorted by distance from from, so the first match in a ring is the
                // nearest in that box. Rings include the inner cells, so those are searched again.
                nodes.Sort((node1, node2) => Vector3.Distance(from, node1.Position).CompareTo(Vector3.Distance(from, node2.Position)));
                foreach (var n in nodes)
                {
                    if (n.GameEntity == null)
                    {
                        continue;
                    }

                    if (n.GameEntity.GetComponent<T>() != null)
                    {
                        // An object of type T with no accessible neighbour is skipped, and the
                        // search goes on to the next nodes.
                        List<Node>  accessibleNodes = GetAccessibleNeighbors(movingObject, n);
                        if (accessibleNodes.Count == 0)
                        {
                            continue;
                        }

                        accessibleNodes.Sort((node1, node2) => Vector3.Distance(from, node1.Position).CompareTo(Vector3.Distance(from, node2.Position)));
                        // accessFrom is the accessible neighbour closest to from.
                        nodeAccess.accessFrom = accessibleNodes[0];
                        nodeAccess.node = n;
                        return nodeAccess;
                    }
                }
            }

            // When nothing is found within maxRange, the NodeAccess comes back as constructed,
            // with node and accessFrom not set here.
            return nodeAccess;
        }



        /// <summary>
        /// Finds the closest specific building to unit.
        /// </summary>
        /// <returns>The closest building.</returns>
        /// <param name="from">From.</param>
        /// <param name="name">Name.</param>
        public Building FindClosestBuilding(Vector3 from, string name)
        {
            float minDistance = 0;
            float calculatedDistance = 0;
            Building minBuilding = null;

            // Only the active player's buildings, taken from Command.Instance, are searched; the
            // result is null if none has the given name.
            List<Building> buildings = Command.Instance.ActivePlayer.GetBuildings();
            foreach (Building building in buildings)
            {
                if (building.Name != name)
                {
                    continue;
                }

                calculatedDistance = Vector3.Distance(from, building.transform.position);
                if (minBuilding == null)
                {
                    minDistance = calculatedDistance;
                }

                // Because of <=, a later building at the same distance replaces an earlier one.
                if (calculatedDistance <= minDistance)
                {
                    minDistance = calculatedDistance;
                    minBuilding = building;
                }
            }

            return minBuilding;
        }

        /// <summary>
        /// Places the editor decoration (to used through the level Editor with mouse).
        /// </summary>
        /// <param name="position">Mouse position.</param>
        /// <param name="newGameObject">New game object to be placed.</param>
        /// <param name="player">Player to whom the object has to belong.</param>
        public void PlaceEditorDecoration(Vector3 position, GameObject newGameObject, Player player)
        {
            Node node = GetNodeFromVector(position);
            if (node != null)
            {
                // SetParent keeps the world position, so the object stays on its cell and becomes
                // a child that Reconstruct will find.
                newGameObject.transform.position = node.Position;
                PlaceDecoration(newGameObject, node);
                newGameObject.transform.SetParent(transform, true);
                if (newGameObject.GetComponent<Selectable>() != null)
                {
                    newGameObject.GetComponent<Selectable>().SetPlayer(player);
                }
            }
        }

        /// <summary>
        /// Places the editor game object (to used through the level Editor with mouse).
        /// </summary>
        /// <param name="position">Mouse position.</param>
        /// <param name="newGameObject">New game object to be placed.</param>
        /// <param name="player">Player to whom the object has to belong.</param>
        public void PlaceEditorGameObject(Vector3 position, GameObject newGameObject, Player player)
        {
            Node node = GetNodeFromVector(position);
            if (node != null)
            {
                newGameObject.transform.position = node.Position;
                PlaceObject(newGameObject, node);
                newGameObject.transform.SetParent(transform, true);
                if (newGameObject.GetComponent<Selectable>() != null)
                {
                    newGameObject.GetComponent<Selectable>().SetPlayer(player);
                }

                // An object with AContextMutable gets updateContext set, just as RegenerateContext
                // does for tiles.
                if (newGameObject.GetComponent<AContextMutable>() != null)
                {
                    newGameObject.GetComponent<AContextMutable>().updateContext = true;
                }
            }
        }

        /// <summary>
        /// Erases the editor game object or decoration (to used through the level Editor with mouse).
        /// </summary>
        /// <param name="position">Mouse position.</param>
        public void EraseEditorGameObject(Vector3 position)
        {
            Node node = GetNodeFromVector(position);
            if (node != null)
            {
                // An entity on the cell is erased first; decorations are erased only when there is
                // no entity.
                if (node.GameEntity != null)
                {
                    DestroyImmediate(node.GameEntity);
                }
                else if (node.Decorations.Count > 0)
                {
                    foreach (var decoration in node.Decorations)
                    {
                        // Only the first decoration goes per call, and returning right after
                        // Remove ends the loop before the list is enumerated again.
                        DestroyImmediate(decoration);
                        node.Decorations.Remove(decoration);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Places the editor tile (to used through the level Editor with mouse).
        /// </summary>
        /// <param name="position">Mouse position.</param>
        /// <param name="newGameObject">New game object to be placed.</param>
        public Tile PlaceEditorTile(Vector3 position, GameObject newGameObject)
        {
            Node node = GetNodeFromVector(position);
            if (node != null)
            {
                // The old tile is removed at once, and the new one is parented to the map and
                // snapped to the cell. Unlike PlaceTile, this does not set its Placeable.Node.
                if (node.Tile != null)
                {
                    DestroyImmediate(node.Tile.gameObject);
                }

                newGameObject.transform.parent = transform;
                node.SetTile(newGameObject);
                // Returns null off the grid, or when the object has no Tile component.
                return newGameObject.GetComponent<Tile>();
            }

            return null;
        }
    }
}
