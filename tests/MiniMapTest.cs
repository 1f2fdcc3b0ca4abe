using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Map;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MiniMapTest
    {
        [Fact]
        public void ShowsTheExploredCellsAndAClickCentresTheCameraThere()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 1.2s");
            Texture2D texture = TestGame.Find<Image>("MiniMap").sprite.texture;
            // 40 x 30 cells on 256 x 256 pixels: 6 pixels a cell, 8 from the left, 38 from the bottom.
            Color Cell(int x, int y) => texture.GetPixel(x * 6 + 8 + 3, y * 6 + 38 + 3);

            Assert.Equal(Color.green, Cell(5, 15));
            Assert.Equal((Color)new Color32(84, 71, 54, 255), Cell(6, 16));
            Assert.Equal(Color.black, Cell(20, 22));
            Assert.DoesNotContain(Color.red, Pixels(texture));

            // Job 3: the fog lifts around the hunters' posts; the minimap shows them.
            Command.Instance.FogMap.revealAround(Map.Instance.GetNode(20, 22), 5);
            game.Run("wait 1.2s");
            Assert.NotEqual(Color.black, Cell(25, 27));
            Assert.Equal(Color.black, Cell(26, 22));
            Assert.Contains(Color.red, Pixels(texture));

            // The minimap's centre pixel (100, 95) is the point (92 / 6, 57 / 6) of the map; a click there
            // also ends the follow of the Captain (Space).
            game.Run("click left 5.5 15.5", "press Space", "wait 1s", "click ui MiniMap", "wait 2s");
            Assert.Equal(15.33, Command.Instance.transform.position.x, 0.1);
            Assert.Equal(9.5, Command.Instance.transform.position.y, 0.1);
        }

        static Color[] Pixels(Texture2D texture)
        {
            return Enumerable.Range(0, 256 * 256).Select(i => texture.GetPixel(i % 256, i / 256)).ToArray();
        }
    }
}
