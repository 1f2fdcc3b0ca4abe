/*
 * Checks that the game opens on the Briefing scene and that pressing Space loads LevelOne.
 */
using Xunit;

namespace Tests
{
    public class BriefingTest
    {
        [Fact]
        public void SpaceOpensTheLevelScene()
        {
            var game = TestGame.Start("LevelOne", "wait 10");
            Assert.Equal("Briefing", game.SceneName);

            game.Run("press Space");

            Assert.Equal("LevelOne", game.SceneName);
        }
    }
}
