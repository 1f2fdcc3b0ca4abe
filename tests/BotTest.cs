/*
 * Checks the Chaos player's Bot on LevelRooms in three ways: timed spawning of groups at the
 * event_spawn markers, a group taking the player's rooms one after another, and the bookkeeping
 * when a spawned unit dies. Tests advance game time with Pass and Run and read the shared Chaos
 * and Human players from TestGame.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.AI;
using Assets.Scripts.Units;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>The Chaos player's Bot in the LevelRooms scene.</summary>
    public class BotTest
    {
        [Fact]
        public void GroupsSpawnAtEachMarkerAndGrowEvery240Seconds()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            var spawned = new List<KeyValuePair<Unit, Vector3>>();
            // Records each unit with the position it had when Chaos received it, because the units
            // walk away afterwards.
            Chaos.AddUnitAddedDelegate(u => spawned.Add(new KeyValuePair<Unit, Vector3>(u, u.transform.position)));
            // No group exists after 100 seconds. The next 40 cross the first spawn, giving six
            // units, each within 1.5 of one of the three markers.
            game.Pass(100);
            Assert.Empty(spawned);
            game.Pass(40);
            Assert.Equal(6, spawned.Count);
            Vector3[] markers = { GameObject.Find("event_spawn_1").transform.position,
                GameObject.Find("event_spawn_2").transform.position, GameObject.Find("event_spawn_3").transform.position };
            foreach (var unit in spawned)
            {
                Assert.Contains(unit.Key.GetType().Name, new[] { "Hunter", "Lancer", "Necromancer" });
                Assert.Contains(markers, m => Vector3.Distance(m, unit.Value) < 1.5f);
            }
            // Within the next 150 seconds a second round of 9 units arrives, bigger than the first
            // round of 6.
            game.Pass(150);
            Assert.Equal(6 + 9, spawned.Count);
        }

        [Fact]
        public void AGroupTakesARoomOfThePlayerThenTheNext()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            game.Pass(60);
            // The player's rooms: the castle entrance, left to one footman, and the main hall his other footman takes.
            Object.FindObjectOfType<Assets.Scripts.Buildings.Human.Barrack>().enabled = false;
            foreach (Unit unit in Human.GetUnits().Where(u => u is Assets.Scripts.Units.Human.Footman || u is Assets.Scripts.Units.Human.Ranger))
                Object.Destroy(unit.gameObject);
            Spawn<Unit>("Units/Human/Footman", Human, 16, 12);
            Spawn<Unit>("Units/Human/Footman", Human, 29, 19);
            // The wait lets each footman claim his room, which the count of 2 confirms.
            game.Run("wait 11.5s");
            Assert.Equal(2, Assets.Scripts.Environment.RoomManager.Instance.GetRoomsForPlayer(Human).Count);

            // One group, no waves.
            Bot bot = Chaos.GetComponent<Bot>();
            // With the Bot disabled, none of its own waves come. The single strength-3 group from
            // event_spawn_2 is reported to it as a finished task, so it gives that group its next
            // task.
            bot.enabled = false;
            SpawnNode node = Find<SpawnNode>("event_spawn_2");
            node.SetGroupStrength(3);
            bot.TaskFinished(node.SpawnGroup());
            game.Run("wait 90s");
            // Within 90 seconds the group has taken both the dining room and the entrance room.
            Assert.Same(Chaos, Find<Assets.Scripts.Environment.Room>("DinningRoom").GetOwner());
            Assert.Same(Chaos, Find<Assets.Scripts.Environment.Room>("EntranceRoom").GetOwner());
        }

        [Fact]
        public void ADeadUnitLeavesCommandAndItsPlayerOnce()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            // More units than the 3 x 3 cells around the marker: each gets a free cell of its own.
            SpawnNode node = Find<SpawnNode>("event_spawn_1");
            node.SetGroupStrength(10);
            node.SpawnGroup();
            game.Run("wait 1");
            Unit unit = Chaos.GetUnits()[0];
            // Ten distinct nodes for ten units.
            Assert.Equal(10, Chaos.GetUnits().Select(u => u.Node).Distinct().Count());
            // This overload only requires that the unit appears exactly once in Command's list, so
            // it was registered a single time.
            Assert.Single(Command.Instance.GetUnits(), unit);

            unit.Die();
            // Three seconds cover the death until the object is destroyed and compares equal to
            // null. Chaos then holds 9 units and Command no longer lists it.
            game.Run("wait 3s");
            Assert.True(unit == null);
            Assert.Equal(9, Chaos.GetUnits().Count);
            Assert.DoesNotContain(unit, Command.Instance.GetUnits());
        }
    }
}
