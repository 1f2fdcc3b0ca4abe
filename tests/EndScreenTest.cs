/*
 * Checks LevelOne's end screen. Removing both guarding hunters brings victory and its sound. Space
 * restarts the level, which brings the hunters back. Losing every human unit brings defeat, and Q
 * sets the quit flag.
 */
using Assets.Scripts;
using Assets.Scripts.Units;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EndScreenTest
    {
        [Fact]
        public void WinningOrLosingShowsTheEndScreenWhereSpaceRestartsAndQQuits()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 1");
            Object.Destroy(GameObject.Find("hunter-guarding-1"));
            Object.Destroy(GameObject.Find("hunter-guarding-2"));
            game.Run("wait 5.5s");
            Assert.Contains("StateText: VICTORY!", game.Texts());
            Assert.Equal("victory", Command.Instance.GetComponent<AudioSource>().clip.name);

            game.Run("press Space");
            Assert.Equal(GameState.None, Command.Instance.GameState);
            Assert.DoesNotContain("StateText: VICTORY!", game.Texts());
            Assert.NotNull(GameObject.Find("hunter-guarding-1"));

            // The units are copied to an array first, and each one in the copy is destroyed.
            foreach (Unit unit in TestGame.Human.GetUnits().ToArray()) Object.Destroy(unit.gameObject);
            game.Run("wait 5.5s");
            Assert.Contains("StateText: DEFEAT!", game.Texts());
            Assert.Equal("defeat", Command.Instance.GetComponent<AudioSource>().clip.name);

            game.Run("press Q");
            Assert.True(game.Quit);
            Assert.Empty(Engine.Errors);
        }
    }
}
