using UnityEngine;

namespace Assets.Scripts.Map
{
    /// <summary>
    /// Lays a Fog over every node of the map and lifts it around the active player's units and
    /// buildings, each as far as its Sight, every frame; revealAround lifts it anywhere else.
    /// </summary>
    public class FogMap : MonoBehaviour
    {
        /// <summary>
        /// Built in Start, not Awake: Command adds this component in its own Awake, which may run
        /// before the Map has built its nodes.
        /// </summary>
        public void Start()
        {
            Map map = Map.Instance;
            for (int x = 0; x < map.Columns; x++)
            {
                for (int y = 0; y < map.Rows; y++)
                {
                    GameObject fog = new GameObject("Fog");
                    fog.AddComponent<Fog>();
                    fog.transform.parent = transform;
                    map.GetNode(x, y).SetFog(fog);
                }
            }
        }

        public void Update()
        {
            Player player = Command.Instance.ActivePlayer;
            foreach (var unit in player.GetUnits())
            {
                revealAround(unit.GetNode(), unit.Sight);
            }

            foreach (var building in player.GetBuildings())
            {
                revealAround(building.GetNode(), building.Sight);
            }
        }

        /// <summary>
        /// Clears the fog of every cell within radius cells of the node, diagonals included (radius
        /// 1 is the node and its eight neighbours).
        /// </summary>
        public void revealAround(Node node, int radius)
        {
            int column = (int)node.Center.x;
            int row = (int)node.Center.y;
            for (int x = column - radius; x <= column + radius; x++)
            {
                for (int y = row - radius; y <= row + radius; y++)
                {
                    Node cell = Map.Instance.GetNode(x, y);
                    if (cell != null && cell.Fog != null)
                    {
                        cell.Fog.FogType = FogType.Clear;
                    }
                }
            }
        }
    }
}
