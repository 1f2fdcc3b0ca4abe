namespace Assets.Scripts.Map
{
    using Assets.Scripts.PathFinder;
    using Assets.Scripts.Tiles;

    using UnityEngine;

    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Node class represents each node in PathFinding algorithm and also other properties and components that belong to the place of the node.
    /// </summary>
    public class Node : IIndexedObject
    {
        public bool activePath = false;
        public bool HasTree = false;

        public List<GameObject> Decorations = new List<GameObject>();

        /// <summary>
        /// The given vector is the integer cell corner. Position is the cell middle (x+0.5), used
        /// for world placement. Center keeps the corner.
        /// </summary>
        public Node(Vector3 position)
        {
            Position = new Vector3(position.x + 0.5f, position.y + 0.5f, 0);
            Center = new Vector3(position.x, position.y, 0);
        }

        /// <summary>
        /// PathFinding G value.
        /// </summary>
        public double G { get; internal set; }
        /// <summary>
        /// PathFinding H value.
        /// </summary>
        public double H { get; internal set; }
        /// <summary>
        /// PathFinding F value.
        /// </summary>
        public double F { get; internal set; }

        public int Index { get; set; }

        /// <summary>
        /// Gets the tile that belongs to this node.
        /// </summary>
        /// <value>The tile.</value>
        public Tile Tile { get; internal set; }

        /// <summary>
        /// Gets the fog that belongs to this node.
        /// </summary>
        /// <value>The fog.</value>
        public Fog Fog { get; internal set; }

        /// <summary>
        /// Gets the light that belongs to this node.
        /// </summary>
        /// <value>The light.</value>
        public Light Light { get; internal set; }

        /// <summary>
        /// Gets the game entity that belong to this node.
        /// </summary>
        /// <value>The game entity.</value>
        public GameObject GameEntity { get; set; }

        /// <summary>
        /// Gets the position of the node in the world (includes 0.5 decimal component)
        /// </summary>
        /// <value>The position.</value>
        public Vector3 Position { get; set; }

        /// <summary>
        /// Gets the center of the node in the world (does not includes 0.5 decimal component)
        /// </summary>
        /// <value>The center.</value>
        public Vector3 Center { get; set; }

        /// <summary>
        /// Sets the fog.
        /// </summary>
        /// <param name="fog">Fog GameObject.</param>
        public void SetFog(GameObject fog)
        {
            fog.transform.position = Position;
            this.Fog = fog.GetComponent<Fog>();
        }

        /// <summary>
        /// Sets the light.
        /// </summary>
        /// <param name="light">Light GameObject.</param>
        public void SetLight(GameObject light)
        {
            light.transform.position = Position;
            this.Light = light.GetComponent<Light>();
        }

        /// <summary>
        /// Sets the tile.
        /// </summary>
        /// <param name="tile">Tile GameObject.</param>
        public void SetTile(GameObject tile)
        {
            tile.transform.position = Position;
            this.Tile = tile.GetComponent<Tile>();
        }

        /// <summary>
        /// Adds the decoration to the node.
        /// </summary>
        /// <param name="gameObject"></param>
        public void AddDecoration(GameObject gameObject)
        {
            gameObject.transform.position = Position;
            Decorations.Add(gameObject);
            // The weight is the stack index starting at 1, so later decorations on a cell get
            // higher weights.
            gameObject.GetComponent<Decoration>().SetWeight(Decorations.Count);
        }

        /// <summary>
        /// Determines whether this instance is walkable.
        /// </summary>
        /// <returns><c>true</c> if this instance is walkable; otherwise, <c>false</c>.</returns>
        public bool IsWalkable()
        {
            // An empty cell is walkable. An entity without a Placeable component is also treated
            // as walkable.
            if (GameEntity == null)
            {
                return true;
            }

            var placeableObject = GameEntity.GetComponent<Placeable>();
            if (GameEntity.GetComponent<Selectable>() != null && GameEntity.GetComponent<Selectable>().isActiveAndEnabled)
            {
                return !placeableObject.Blocking;
            }
            else if (placeableObject != null)
            {
                return !placeableObject.Blocking;
            }

            return true;
        }



        public bool Equals(Node node)
        {
            if (node == null)
            {
                return false;
            }

            // Equality is by position only. Note this overload is not an override of
            // object.Equals.
            return this.Position == node.Position;
        }
    }

    /// <summary>
    /// Node comparer for the PathFinding 
    /// </summary>
    public class NodeComparer : IComparer<Node>
    {
        /// <summary>
        /// This sorts by F for the open list. Equal F values compare as 0, so their order is not
        /// fixed.
        /// </summary>
        public int Compare(Node x, Node y)
        {
            if (x.F < y.F)
            {
                return -1;
            }
            else if (x.F > y.F)
            {
                return 1;
            }

            return 0;
        }
    }
}
