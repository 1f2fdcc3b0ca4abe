/*
 * Checks LevelOne: the opening state (the Captain's ownership, backpack and camera, and the two
 * guarding hunters), then the cell doors that turn freed peasants into a Footman, a second Footman
 * and a Ranger.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Human;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelOneTest
    {
        [Fact]
        public void StartsWithThePlayersCaptainAndTwoGuardingHunters()
        {
            TestGame.Start("LevelOne", "press Space", "wait 2s");

            Unit captain = TestGame.Find<Unit>("captain");
            Assert.Same(TestGame.Human, captain.GetPlayer());
            // The Captain starts with two items in his backpack.
            Assert.Equal(2, captain.Backpack.Items.Count);
            // The camera is on him, as near as the map's edge allows.
            Assert.Equal(10, Command.Instance.transform.position.x, 0.1);
            Assert.Equal(15.5, Command.Instance.transform.position.y, 0.1);
            Assert.IsType<GuardBehavior>(TestGame.Find<Unit>("hunter-guarding-1").GetActiveBehavior());
            Assert.IsType<GuardBehavior>(TestGame.Find<Unit>("hunter-guarding-2").GetActiveBehavior());
        }

        [Fact]
        public void CellDoorsSendThePeasantsToTheArmourRackWhereTheyBecomeSoldiers()
        {
            // Clicks (5.5, 15.5), then holds DownArrow for a second to scroll the view down toward
            // the cells.
            var game = TestGame.Start("LevelOne", "press Space", "wait 2", "click left 5.5 15.5", "key down DownArrow", "wait 1s", "key up DownArrow");
            Player human = TestGame.Human;

            // Right-clicking the first cell doors at (10.5, 6.5) lets its peasant walk off. Ten
            // seconds later peasant-1 is gone and one Footman has appeared.
            game.Run("click right 10.5 6.5", "wait 10s");
            Assert.Null(GameObject.Find("peasant-1"));
            Assert.Single(human.GetUnits().OfType<Footman>());

            // The box holds the captain, by the first cell, and the two peasants of the second.
            game.Run("drag left 9 4 17 8");
            // Although the box covers the second cell's two peasants, only the Captain ends up
            // selected.
            Assert.Equal(new[] { "captain" }, human.GetSelected().Select(s => s.name));

            game.Run("click right 14.5 6.5", "wait 15s");
            Assert.Null(GameObject.Find("peasant-2"));
            Assert.Null(GameObject.Find("peasant-3"));
            // After the second doors there are two Footmen and one Ranger in total.
            Assert.Equal(2, human.GetUnits().OfType<Footman>().Count());
            Assert.Single(human.GetUnits().OfType<Ranger>());
            Assert.Empty(Engine.Errors);
        }
    }
}
