/*
 * Edits LevelOne's map in place: builds a 40 by 30 grass grid, places and erases a Footman, swaps
 * a tile for water, and rebuilds the map at 10 by 10.
 */
using Assets.Scripts;
using Assets.Scripts.Map;
using Assets.Scripts.Tiles;
using Assets.Scripts.Units.Human;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MapEditTest
    {
        [Fact]
        public void BuildMapThenPlaceAndEraseAUnit()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 1");
            // Clears the errors logged while the level started, so the final check covers only the
            // editing.
            Engine.Errors.Clear();
            Map map = Map.Instance;
            var grass = new GameObject("grass") { layer = 8 };
            grass.AddComponent<Tile>().TileType = TileType.Grass;

            map.BuildMap(40, 30, grass);

            // Every cell of the 40 by 30 grid holds a grass tile positioned at the cell. Cell (40,
            // 0) is one past the last column and returns null.
            for (int x = 0; x < 40; x++)
                for (int y = 0; y < 30; y++)
                {
                    Node cell = map.GetNode(x, y);
                    Assert.Equal(TileType.Grass, cell.Tile.TileType);
                    Assert.Equal(cell.Position, cell.Tile.transform.position);
                }
            Assert.Null(map.GetNode(40, 0));

            var footman = new GameObject("footman").AddComponent<Footman>();
            Player human = TestGame.Human;
            Node node = map.GetNode(2, 3);
            // The point (2.3, 3.7) lies in cell (2, 3). The Footman is placed at that cell's
            // position, owned by the human player, and makes the cell unwalkable until it is
            // erased.
            map.PlaceEditorGameObject(new Vector3(2.3f, 3.7f), footman.gameObject, human);
            game.Run("wait 2");

            Assert.False(node.IsWalkable());
            Assert.Same(human, footman.GetPlayer());
            Assert.Equal(node.Position, footman.transform.position);

            map.EraseEditorGameObject(new Vector3(2.3f, 3.7f));

            Assert.True(node.IsWalkable());

            // A tile placed on a cell replaces the old one, GameObject and all.
            GameObject oldTile = node.Tile.gameObject;
            var water = new GameObject("water");
            water.AddComponent<Tile>().TileType = TileType.Water;
            water.AddComponent<Placeable>();
            map.PlaceTile(water, node);
            game.Run("wait 1");
            // Placing the water tile destroys the old tile's GameObject, which then compares equal
            // to null.
            Assert.True(oldTile == null);
            Assert.Equal(TileType.Water, node.Tile.TileType);

            // Rebuilt smaller, the map leaves the level's objects beyond its edge where they are.
            map.BuildMap(10, 10, grass);
            // BuildMap followed by Reconstruct leaves cell (9, 9), the last cell of the smaller
            // map, holding grass.
            map.Reconstruct();
            Assert.Equal(TileType.Grass, map.GetNode(9, 9).Tile.TileType);
            Assert.Empty(Engine.Errors);
        }
    }
}
