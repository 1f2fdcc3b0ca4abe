using Assets.Scripts;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Units;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelOneTest
    {
        [Fact]
        public void StartsWithThePlayersCaptainAndTwoGuardingHunters()
        {
            var game = TestGame.Start("LevelOne");
            game.Run("press Space", "wait 2");

            Assert.Same(Command.Instance.ActivePlayer, GameObject.Find("captain").GetComponent<Unit>().GetPlayer());
            Assert.IsType<GuardBehavior>(GameObject.Find("hunter-guarding-1").GetComponent<Unit>().GetActiveBehavior());
            Assert.IsType<GuardBehavior>(GameObject.Find("hunter-guarding-2").GetComponent<Unit>().GetActiveBehavior());
        }
    }
}
