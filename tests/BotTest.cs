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
            game.Run("press Space");
            // The player's rooms are the two his footmen take.
            RoomTest.Room("EntranceRoom")._owner = null;
            game.Run("wait 1");
            RoomTest.Spawn("Human/Footman", Command.Instance.ActivePlayer, 21, 19);
            RoomTest.Spawn("Human/Footman", Command.Instance.ActivePlayer, 29, 19);
            game.Run("wait 11.5s");
            Assert.Equal(2, Assets.Scripts.Environment.RoomManager.Instance.GetRoomsForPlayer(Command.Instance.ActivePlayer).Count);

            SpawnNode node = GameObject.Find("event_spawn_2").GetComponent<SpawnNode>();
            node.SetGroupStrength(3);
            Chaos().GetComponent<Bot>().TaskFinished(node.SpawnGroup());
            Pass(game, 110);
            Assert.Same(Chaos(), RoomTest.Room("WeaponryRoom").GetOwner());
            Assert.Same(Chaos(), RoomTest.Room("DinningRoom").GetOwner());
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
