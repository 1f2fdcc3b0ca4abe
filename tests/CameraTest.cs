using Assets.Scripts;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CameraTest
    {
        [Fact]
        public void ArrowsAndScreenEdgesPanInsideTheMapAndSpaceFollowsUntilAPan()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 1s", "click left 5.5 15.5");
            Transform camera = Command.Instance.transform;

            // The view is 20 x 11.25 units: on the 40 x 30 map its centre stays within x 10..30.
            game.Run("key down RightArrow", "wait 2s", "key up RightArrow", "wait 1s");
            Assert.Equal(30, camera.position.x, 0.1);

            Engine.MouseMove(new Vector3(0, 360));
            game.Run("wait 0.5s");
            Engine.MouseMove(new Vector3(640, 360));
            Assert.InRange(camera.position.x, 20, 25);

            // The captain is selected: Space follows him, as near as the map allows.
            game.Run("press Space", "wait 2s");
            Assert.Equal(10, camera.position.x, 0.1);
            Assert.Equal(15.5, camera.position.y, 0.1);

            game.Run("key down DownArrow", "wait 0.5s", "key up DownArrow", "wait 1s");
            Assert.InRange(camera.position.y, 5, 6);

            // A click off the map, here below the screen, has no node under it.
            game.Run("click left 10 -20");
            Assert.Empty(Engine.Errors);
        }
    }
}
