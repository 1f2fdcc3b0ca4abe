using System.Linq;
using Assets.Scripts;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Level;
using Assets.Scripts.Objects;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Human;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    public class LevelRoomsTest
    {
        /// <summary>Runs frames until a player sees that text (at most the given seconds).</summary>
        static bool Shows(Host.Game game, string text, float seconds)
        {
            return game.Until(() => game.Texts().Any(t => t.Contains(text)), (int)(seconds / 0.02f));
        }

        static void Interact(string name, Unit unit) { Find<Interactive>(name).Interact(unit); }

        static void Walk(Unit unit, Assets.Scripts.Map.Node node)
        {
            var move = unit.GetBehavior(Assets.Scripts.Enums.Behavior.Move) as MoveBehavior;
            move.SetDestinationNode(node);
            unit.ActivateBehavior(move);
        }

        /// <summary>Game time passed quickly while the soldiers hold the rooms: every 10 s each one attack-moves back
        /// to (19, 16), between the castle entrance, the armory and the arsenal, as a player sends his army there
        /// (A, right-click).</summary>
        static void Hold(Host.Game game, float seconds)
        {
            for (; seconds > 0; seconds -= 10)
            {
                foreach (Unit unit in Human.GetUnits().Where(u => u is Footman || u is Ranger))
                {
                    var move = unit.GetBehavior(Assets.Scripts.Enums.Behavior.AttackMove) as AttackMoveBehavior;
                    move.SetDestinationNode(Assets.Scripts.Map.Map.Instance.GetNode(19, 16));
                    unit.ActivateBehavior(move);
                }
                game.Pass(System.Math.Min(seconds, 10));
            }
        }

        static int Near(Player player, string soldier, string place, float distance)
        {
            Vector3 at = GameObject.Find(place).transform.position;
            return player.GetUnits().Count(u => u.name == soldier + "(Clone)" && Vector3.Distance(u.transform.position, at) < distance);
        }

        [Fact]
        public void TheIntroTheBaseTheRoomsTheDoorsTheJailsAndTheGemReturnedWinAtTheEnd()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            Assert.Null(GameObject.Find("MapContainer"));
            Assert.True(Command.Instance.CameraControl.InputLocked);

            game.Pass(60);
            Assert.Null(GameObject.Find("IntroCaptain"));
            Assert.Same(Find<Placeable>("event-circle-of-power").Node, Find<Unit>("Seargant").Node);
            Assert.NotNull(GameObject.Find("MapContainer"));
            Assert.Contains(Human.GetUnits(), u => u.name.EndsWith("(Clone)"));
            Assert.IsType<ChopBehavior>(Find<Unit>("Peasant").GetActiveBehavior());
            Assert.IsType<MineBehavior>(Find<Unit>("Peasant-Mine").GetActiveBehavior());
            int left = Find<LevelRooms>("Main Camera").GetRemainingTime();
            game.Run("wait 1");
            Assert.Contains(string.Format("UIText(Clone): {0:00}:{1:00}", left / 60, left % 60), game.Texts());

            // The trap room arms its spike traps; the Captain needs the Key for its door.
            Spawn<Unit>("Units/Human/Footman", Human, 28, 5);
            Assert.True(Shows(game, "Traps are now activated.", 12));
            Assert.All(Object.FindObjectsOfType<SpikeTrap>(), t => Assert.True(t.Activated));
            Unit captain = Find<Unit>("Captain");
            Interact("doors_with_key", captain);
            Assert.True(Shows(game, "I need a key...", 5));
            Assert.False(Find<Doors>("doors_with_key").Opened);
            Find<Pickable>("Key").Pick(captain);
            Interact("doors_with_key", captain);
            Assert.True(Find<Doors>("doors_with_key").Opened);
            Assert.Equal(-1, captain.Backpack.HasItem("Key"));

            // The Gem, brought to the circle of power; the Captain then keeps out of the fighting.
            Find<Pickable>("Gem").Pick(captain);
            Walk(Find<Unit>("Seargant"), Assets.Scripts.Map.Map.Instance.GetNode(14, 11));
            game.Run("wait 2s");
            Walk(captain, Find<Placeable>("event-circle-of-power").Node);
            Assert.True(Shows(game, "The Eye of Order is secured!", 30));
            Walk(captain, Assets.Scripts.Map.Map.Instance.GetNode(0, 0));

            // The attack unit takes the armory, the arsenal and the main hall, whose bonuses the soldiers fight with.
            Walk(Find<Unit>("attack-footman-1"), Assets.Scripts.Map.Map.Instance.GetNode(12, 19));
            Walk(Find<Unit>("attack-footman-2"), Assets.Scripts.Map.Map.Instance.GetNode(20, 19));
            Walk(Find<Unit>("attack-ranger-1"), Assets.Scripts.Map.Map.Instance.GetNode(28, 19));
            game.Pass(40);
            Assert.All(new[] { "ArmoryRoom", "WeaponryRoom", "DinningRoom" }, r => Assert.Same(Human, Find<Assets.Scripts.Environment.Room>(r).GetOwner()));

            // The captain's jail: its peasants stay in until jail_doors_3 opens, then walk to their rack and come back
            // as soldiers.
            Unit jailed = Find<Unit>("jail_2_peasant_1");
            Assets.Scripts.Map.Node cell = jailed.Node;
            Walk(jailed, Assets.Scripts.Map.Map.Instance.GetNode(30, 24));
            game.Run("wait 2s");
            Assert.Same(cell, jailed.Node);
            Interact("jail_doors_3", captain);
            game.Run("wait 5s");
            Assert.Null(GameObject.Find("jail_2_peasant_1"));
            Assert.Equal(2, Near(Human, "Ranger", "jail_rack_armor_4", 2));

            // The side quests: a minimap marker at 240 s, gone when the storage doors open; one at 480 s.
            LevelRooms level = Find<LevelRooms>("Main Camera");
            Hold(game, level.GetRemainingTime() - 475);
            Assert.Single(Object.FindObjectsOfType<Assets.Scripts.UI.MiniMapMarker>());
            Interact("storage_room_doors", captain);
            Hold(game, level.GetRemainingTime() - 235);
            Assert.Single(Object.FindObjectsOfType<Assets.Scripts.UI.MiniMapMarker>());
            Interact("jail_doors_1", captain);
            game.Run("wait 1");
            Assert.Empty(Object.FindObjectsOfType<Assets.Scripts.UI.MiniMapMarker>());
            Assert.All(Enumerable.Range(0, 4), i => Assert.False(Find<Unit>("prisoner-" + i).CanBeSelected));
            Interact("jail_doors_2", captain);
            game.Run("wait 8s");
            Assert.Equal(2, Near(Human, "Footman", "jail_rack_armor_2", 5));
            Assert.Equal(2, Near(Human, "Ranger", "jail_rack_armor_2", 5));

            // With the Chaos waves held off the rooms, the end of the time wins.
            Hold(game, level.GetRemainingTime() + 1);
            Assert.Contains("StateText: VICTORY!", game.Texts());
        }

        [Fact]
        public void LosingTheSecondLastRoomWarnsAndLosingEveryRoomLoses()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            Chaos.Bot.enabled = false;
            Unit footman = Spawn<Unit>("Units/Human/Footman", Human, 13, 19);
            game.Pass(60);

            Object.Destroy(footman.gameObject);
            Spawn<Unit>("Units/Chaos/Lancer", Chaos, 13, 19);
            Assert.True(Shows(game, "We have lost the armory!", 15));
            Assert.True(Shows(game, "We must defend the castle exit", 4));

            // No one is left to hold the castle entrance.
            Find<Assets.Scripts.Buildings.Building>("Barrack").enabled = false;
            foreach (Unit unit in Human.GetUnits().Where(u => u is Footman || u is Ranger))
                Object.Destroy(unit.gameObject);
            Spawn<Unit>("Units/Chaos/Lancer", Chaos, 16, 12);
            game.Run("wait 10s");
            Assert.DoesNotContain("StateText: DEFEAT!", game.Texts());
            game.Run("wait 1.5s");
            Assert.Contains("StateText: DEFEAT!", game.Texts());
            Assert.Null(Find<Assets.Scripts.Environment.Room>("EntranceRoom").GetOwner());
        }

        [Fact]
        public void LosingTheCaptainOrTheTimeWithoutTheGemLoses()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            // A unit selected while the intro hides the UI gets its detail bar only once the intro ends.
            game.Run("wait 1s", "click left 12.5 5.5", "wait 1");
            Assert.Equal("garrison-footman-1", Human.GetSelected().Single().name);
            Assert.Null(GameObject.Find("UnitDetailContainer"));
            game.Pass(60);
            Assert.NotNull(GameObject.Find("UnitDetailContainer"));
            Assert.Empty(Engine.Errors);
            Assert.DoesNotContain("StateText: DEFEAT!", game.Texts());
            Find<Unit>("Captain").Die();
            game.Run("wait 3s");
            Assert.Contains("StateText: DEFEAT!", game.Texts());

            game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            Chaos.Bot.enabled = false;
            game.Pass(60);
            game.Pass(Find<LevelRooms>("Main Camera").GetRemainingTime() - 2);
            Assert.DoesNotContain("StateText: DEFEAT!", game.Texts());
            game.Pass(3);
            Assert.Contains("StateText: DEFEAT!", game.Texts());
        }
    }
}
