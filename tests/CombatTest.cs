/*
 * Runs fights on LevelOne between spawned Human and Chaos units and buildings. It checks when an
 * idle unit starts to attack, how defense reduces damage, how a target is chosen among nearby
 * enemies, and what is cleared away when a unit or building dies. Units are placed at cells with
 * TestGame.Spawn, and their stats are overwritten so the numbers come out exact. Until polls a
 * condition up to a given limit, and Engine.Errors must stay empty.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.AI.Resolver;
using Assets.Scripts.Enums;
using Assets.Scripts.Units.Human;
using UnityEngine;
using Xunit;
using Map = Assets.Scripts.Map.Map;

namespace Tests
{
    public class CombatTest
    {
        [Fact]
        public void IdleUnitsFightAnEnemyInReachAndTheDeadLeaveACorpseAndTheirPlayersLists()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 1");
            Player chaos = TestGame.Chaos;
            Selectable footman = TestGame.Spawn<Selectable>("Units/Human/Footman", TestGame.Human, 30, 10);
            Selectable lancer = TestGame.Spawn<Selectable>("Units/Chaos/Lancer", chaos, 31, 10);
            // Fixed damage of 20 and a lancer that deals none make every hit predictable and keep
            // the footman alive.
            footman.DamageMin = footman.DamageMax = 20;
            lancer.DamageMin = lancer.DamageMax = 0;
            lancer.Defense = 3;
            lancer.HitPoints = 24;

            // The footman is still idle at 0.9 s and attacking by 1.1 s, which brackets the moment
            // it notices the enemy.
            game.Run("wait 0.9s");
            Assert.Null(footman.GetActiveBehavior());
            game.Run("wait 0.2s");
            Assert.IsType<AttackBehavior>(footman.GetActiveBehavior());

            // Waits for the first hit: 20 reduced by 30% is 14, so the 24 HP drop to 10 and the
            // next hit kills.
            game.Until(() => lancer.HitPoints != 24, 100);
            // 20 damage, less 10% for each of the 3 defense points.
            Assert.Equal(10, lancer.HitPoints);
            game.Until(() => lancer.IsState(State.Die), 200);
            Assert.Equal("die", lancer.AnimPlayer.activeClip.GetName());
            // While dying, the lancer still counts among Chaos's three units. Two seconds later it
            // is destroyed, Chaos lists two units, Command seven, and one corpse lies at the
            // centre of cell 31, 10.
            Assert.Equal(3, chaos.GetUnits().Count);

            game.Run("wait 2s");
            Assert.True(lancer == null);
            Assert.Equal(2, chaos.GetUnits().Count);
            Assert.Equal(7, Command.Instance.GetUnits().Count);
            Assert.Equal(new Vector3(31.5f, 10.5f), Object.FindObjectsOfType<Corpse>().Single().transform.position);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnIdleUnitPicksItsTargetAtRandomAmongTheEnemiesAroundMostOftenTheNearest()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 1");
            Selectable footman = TestGame.Spawn<Selectable>("Units/Human/Footman", TestGame.Human, 30, 10);
            Selectable near = TestGame.Spawn<Selectable>("Units/Chaos/Lancer", TestGame.Chaos, 31, 10);
            Selectable middle = TestGame.Spawn<Selectable>("Units/Chaos/Lancer", TestGame.Chaos, 33, 10);
            TestGame.Spawn<Selectable>("Units/Chaos/Lancer", TestGame.Chaos, 34, 10);
            game.Run("wait 1");

            // findBestTarget is called 200 times directly. The middle lancer must come up at least
            // once, so the choice is not fixed, and the nearest must win more than half of the
            // calls.
            var picks = Enumerable.Range(0, 200).Select(i => footman.GetComponent<AttackResolver>().findBestTarget()).ToList();
            Assert.Contains(middle, picks);
            Assert.True(picks.Count(pick => pick == near) > picks.Count / 2);
        }

        [Fact]
        public void AFootmanNextToAnySideOfABuildingHitsItAndAtZeroHpItLeavesTheMapAndItsPlayer()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 1");
            // Cells 26-29 x 8-11: the footman stands next to the east side, two cells from the anchor (28, 10).
            Selectable hall = TestGame.Spawn<Selectable>("Building/Human/TownHall", TestGame.Chaos, 28, 10);
            Selectable footman = TestGame.Spawn<Selectable>("Units/Human/Footman", TestGame.Human, 30, 10);
            hall.HitPoints = 10;
            Command.Instance.CameraControl.SetOnPosition(new Vector2(28, 10));
            game.Run("wait 1s");
            // The hall gives Chaos a population limit of 10, which must fall to 0 once it is gone.
            Assert.Equal(10, TestGame.Chaos.RpManager.GetPopulationLimit());

            // Selects the footman, picks the Attack action and right-clicks the hall's anchor
            // cell. The hall, set to 10 HP, must then be destroyed within 300 steps.
            game.Run("click left 30.5 10.5", "press A", "click right 28 10");
            Assert.True(game.Until(() => hall == null, 300), "the town hall left the map");
            // Standing next to the hall, the footman never moves. The hall's cell at 29, 10
            // becomes walkable again.
            Assert.Equal(new Vector3(30.5f, 10.5f), footman.transform.position);
            Assert.True(Map.Instance.GetNode(29, 10).IsWalkable());
            Assert.Empty(TestGame.Chaos.GetBuildings());
            Assert.Empty(Command.Instance.GetBuildings());
            Assert.Equal(0, TestGame.Chaos.RpManager.GetPopulationLimit());
            game.Run("wait 1.5s");
            // Within 1.5 s of the kill, the footman is idle with no behaviour left.
            Assert.True(footman.IsState(State.Idle));
            Assert.Null(footman.GetActiveBehavior());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnIdleFootmanAttacksTheEnemyBuildingItsTargetSearchFinds()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 1");
            // No enemy unit within the search's 6 cells: the hall is the only target it finds.
            Selectable hall = TestGame.Spawn<Selectable>("Building/Human/TownHall", TestGame.Chaos, 28, 10);
            Selectable footman = TestGame.Spawn<Selectable>("Units/Human/Footman", TestGame.Human, 30, 10);
            // The hall's HP before any attack; any drop counts as a hit.
            float hitPoints = hall.HitPoints;

            game.Run("wait 3s");
            Assert.IsType<AttackBehavior>(footman.GetActiveBehavior());
            Assert.True(hall.HitPoints < hitPoints, "the hall was hit");
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ARangerWhoseTargetIsDestroyedBeforeTheShotFiresNoMissile()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 1");
            Selectable ranger = TestGame.Spawn<Selectable>("Units/Human/Ranger", TestGame.Human, 30, 10);
            Selectable lancer = TestGame.Spawn<Selectable>("Units/Chaos/Lancer", TestGame.Chaos, 33, 10);
            // The attack is set up by hand on the lancer three cells away, bypassing the idle
            // target search.
            var attack = (AttackBehavior)ranger.GetBehavior(Behavior.Attack);
            attack.setTarget(lancer.gameObject);
            ranger.ActivateBehavior(attack);

            Assert.True(game.Until(() => ranger.IsState(State.Attack), 100), "the ranger attacks");
            // The attack clip must still be before its fourth frame when the target is removed.
            Assert.True(ranger.AnimPlayer.index < 4);
            // Killed by another unit: its die clip ends and it leaves the map before the arrow flies.
            Object.Destroy(lancer.gameObject);
            game.Run("wait 2s");
            // Two seconds later no missile exists and the ranger is idle again.
            Assert.Empty(Object.FindObjectsOfType<Assets.Scripts.Units.Missile.Missile>());
            Assert.True(ranger.IsState(State.Idle));
            Assert.Empty(Engine.Errors);
        }
    }
}
