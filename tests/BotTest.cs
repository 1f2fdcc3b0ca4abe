using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.AI;
using Assets.Scripts.Units;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The Chaos player's Bot in the LevelRooms scene.</summary>
    public class BotTest
    {
        /// <summary>Game time passed quickly: ten times the time scale, the frames it takes.</summary>
        public static void Pass(Host.Game game, float seconds)
        {
            Time.timeScale = 10;
            game.RunFrames((int)(seconds / 0.2f));
            Time.timeScale = 1;
        }

        static Player Chaos() { return Command.Instance.Players.First(p => !p.Active); }

        [Fact]
        public void GroupsSpawnAtEachMarkerAndGrowEvery240Seconds()
        {
            var game = TestGame.Start("LevelRooms");
            game.Run("press Space", "wait 1");
            var spawned = new List<KeyValuePair<Unit, Vector3>>();
            Chaos().AddUnitAddedDelegate(u => spawned.Add(new KeyValuePair<Unit, Vector3>(u, u.transform.position)));
            Pass(game, 100);
            Assert.Empty(spawned);
            Pass(game, 40);
            Assert.Equal(6, spawned.Count);
            Vector3[] markers = { GameObject.Find("event_spawn_1").transform.position,
                GameObject.Find("event_spawn_2").transform.position, GameObject.Find("event_spawn_3").transform.position };
            foreach (var unit in spawned)
            {
                Assert.Contains(unit.Key.GetType().Name, new[] { "Hunter", "Lancer", "Necromancer" });
                Assert.Contains(markers, m => Vector3.Distance(m, unit.Value) < 1.5f);
            }
            Pass(game, 150);
            Assert.Equal(6 + 9, spawned.Count);
        }

        [Fact]
        public void AGroupTakesARoomOfThePlayerThenTheNext()
        {
            var game = TestGame.Start("LevelRooms");
            game.Run("press Space", "wait 1");
            Player human = Command.Instance.ActivePlayer;
            Pass(game, 60);
            // The player's rooms: the castle entrance, left to one footman, and the main hall his other footman takes.
            Object.FindObjectOfType<Assets.Scripts.Buildings.Human.Barrack>().enabled = false;
            foreach (Unit unit in human.GetUnits().Where(u => u.name == "Seargant" || u.name.EndsWith("(Clone)")))
                Object.Destroy(unit.gameObject);
            RoomTest.Spawn("Human/Footman", human, 16, 12);
            RoomTest.Spawn("Human/Footman", human, 29, 19);
            game.Run("wait 11.5s");
            Assert.Equal(2, Assets.Scripts.Environment.RoomManager.Instance.GetRoomsForPlayer(human).Count);

            // One group, no waves.
            Bot bot = Chaos().GetComponent<Bot>();
            bot.enabled = false;
            SpawnNode node = GameObject.Find("event_spawn_2").GetComponent<SpawnNode>();
            node.SetGroupStrength(3);
            bot.TaskFinished(node.SpawnGroup());
            game.Run("wait 90s");
            Assert.Same(Chaos(), RoomTest.Room("DinningRoom").GetOwner());
            Assert.Same(Chaos(), RoomTest.Room("EntranceRoom").GetOwner());
        }

        [Fact]
        public void ADeadUnitLeavesCommandAndItsPlayerOnce()
        {
            var game = TestGame.Start("LevelRooms");
            game.Run("press Space", "wait 1");
            // More units than the 3 x 3 cells around the marker: each gets a free cell of its own.
            SpawnNode node = GameObject.Find("event_spawn_1").GetComponent<SpawnNode>();
            node.SetGroupStrength(10);
            node.SpawnGroup();
            game.Run("wait 1");
            Unit unit = Chaos().GetUnits()[0];
            Assert.Equal(10, Chaos().GetUnits().Select(u => u.Node).Distinct().Count());
            Assert.Single(Command.Instance.GetUnits(), unit);

            unit.Die();
            game.Run("wait 3s");
            Assert.True(unit == null);
            Assert.Equal(9, Chaos().GetUnits().Count);
            Assert.DoesNotContain(unit, Command.Instance.GetUnits());
        }
    }
}
