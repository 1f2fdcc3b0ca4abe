using System.Globalization;
using System.Linq;
using Assets.Scripts.Actions;
using Assets.Scripts.Actions.Cast;
using Assets.Scripts.Enums;
using Assets.Scripts.Spells.Buffs;
using Assets.Scripts.Spells.Buffs.Rooms;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Missile;
using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    public class SpellsTest
    {
        /// <summary>LevelOne with the Captain selected and a Chaos unit placed on a cell in view.</summary>
        static Unit StartWithEnemy(out Game game, string prefab, int x, int y)
        {
            game = TestGame.Start("LevelOne", "press Space", "wait 10", "click left 5.5 15.5");
            return Spawn<Unit>("Units/Chaos/" + prefab, Chaos, x, y);
        }

        static void Order(Game game, string key, Unit target)
        {
            game.Run("press " + key, string.Format(CultureInfo.InvariantCulture,
                "click right {0} {1}", target.transform.position.x, target.transform.position.y));
        }

        /// <summary>The cooldown, started with the cast, has that many seconds left.</summary>
        static void AssertCooldown(Game game, CooldownAction action, float secondsLeft)
        {
            game.Run(string.Format(CultureInfo.InvariantCulture, "wait {0}s", secondsLeft - 0.1f));
            Assert.True(action.IsCoolDownActive());
            game.Run("wait 0.2s");
            Assert.False(action.IsCoolDownActive());
        }

        [Fact]
        public void ThrowSwordStunsTheEnemyFor3SecondsAndHurtsIt_ThenCoolsDownFor40()
        {
            Unit hunter = StartWithEnemy(out Game game, "Hunter", 12, 16);
            Order(game, "T", hunter);

            game.Until(() => hunter.HitPoints < 110);
            Assert.Equal(60, hunter.HitPoints);
            Vector3 stunnedAt = hunter.transform.position;
            game.Run("wait 2.9s");
            Assert.True(hunter.IsState(State.Stunned));
            Assert.Equal(stunnedAt, hunter.transform.position);
            game.Run("wait 0.2s");
            Assert.False(hunter.IsState(State.Stunned));

            // The icon counts the cooldown down; meanwhile T gives no throw (which would start it again).
            var throwSword = Find<Unit>("captain").GetComponent<ThrowSwordAction>();
            Assert.Contains(game.Texts(), t => t.StartsWith("Cooldown: 9"));
            Order(game, "T", hunter);
            game.Run("wait 1s");
            AssertCooldown(game, throwSword, 40 - 4.2f);
            Assert.DoesNotContain(game.Texts(), t => t.StartsWith("Cooldown"));
        }

        [Fact]
        public void BreakArmorTakesTheEnemysArmorAway_ThenCoolsDownFor20()
        {
            Unit hunter = StartWithEnemy(out Game game, "Hunter", 12, 16);
            // A Throw Sword cut short by a move is neither thrown nor cooled down by this cast.
            Order(game, "T", hunter);
            game.Run("click right 5.5 17.5");
            Order(game, "R", hunter);
            Unit captain = Find<Unit>("captain");

            game.Until(() => hunter.GetDefense() == 0);
            Assert.Equal(0, hunter.GetDefense());
            // Full damage: with its 2 points of defense no blow of 14-22 did more than 18.
            Assert.True(Enumerable.Range(0, 50).Max(i => captain.CalculateDamage(hunter)) > 18);
            AssertCooldown(game, captain.GetComponent<BreakArmorAction>(), 20);
            Assert.False(captain.GetComponent<ThrowSwordAction>().IsCoolDownActive());
        }

        [Fact]
        public void ThrowSwordOrderedWhileTheCaptainStepsTowardAnEnemyHeFoundIsThrown()
        {
            Unit hunter = StartWithEnemy(out Game game, "Hunter", 9, 16);
            Unit captain = Find<Unit>("captain");
            game.Run("press T");
            // A step toward the hunter has begun, the search's move is done: the cast comes mid-step.
            Assert.True(game.Until(() => captain.CoroutineRunning && captain.IsState(State.Idle)));
            game.Run(string.Format(CultureInfo.InvariantCulture, "click right {0} {1}", hunter.transform.position.x, hunter.transform.position.y));

            Assert.True(game.Until(() => hunter.IsState(State.Stunned), 100));
        }

        [Fact]
        public void TheCaptainWalksRoundAWallIntoReachOfHisThrowSwordsTarget()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 10", "click left 5.5 15.5");
            // Barracks on cells 7-9 x 11-19 wall the captain (5, 15) off from the enemy barrack on 11-13 x 14-16.
            foreach (int y in new[] { 12, 15, 18 })
                Spawn<Assets.Scripts.Buildings.Building>("Building/Human/Barrack", Human, 8, y);
            var target = Spawn<Assets.Scripts.Buildings.Building>("Building/Human/Barrack", Chaos, 12, 15);
            game.Run("wait 1", "press T", "click right 12.5 15.5");

            // He walks on without a halt at each step; he stands Idle only when he stops in reach, before the throw.
            Unit captain = Find<Unit>("captain");
            int idleFrames = 0;
            Assert.True(game.Until(() =>
            {
                idleFrames += captain.IsState(State.Idle) ? 1 : 0;
                return target.HitPoints < target.MaxHitPoints;
            }, 600), "the sword was thrown");
            Assert.InRange(idleFrames, 1, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AFightingNecromancerRainsFireDropsThatHurtTheUnitsTheyHit()
        {
            StartWithEnemy(out Game game, "Necromancer", 8, 15);
            Unit captain = Find<Unit>("captain");

            game.Until(() => captain.IsState(State.Attack));
            // The drops beside him land on event markers, which are no units.
            for (int x = -1; x <= 1; x++)
                for (int y = -1; y <= 1; y++)
                    if (x != 0 || y != 0)
                        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Decorations/Event"), captain.transform.position + new Vector3(x, y), Quaternion.identity);
            game.Until(() => UnityEngine.Object.FindObjectsOfType<FireDrop>().Length > 0);
            float hitPoints = captain.HitPoints;
            game.Until(() => UnityEngine.Object.FindObjectsOfType<FireDrop>().Length == 0);
            // Each drop that lands on him takes 1 hit point; the rest fall beside him.
            Assert.InRange(hitPoints - captain.HitPoints, 1, 3);
            Assert.Empty(Engine.Errors);
        }

        static void Add<T>(Unit unit) where T : Buff
        {
            T buff = new GameObject().AddComponent<T>();
            buff.Init(unit.gameObject);
            unit.AddBuff(buff);
        }

        [Fact]
        public void EachBuffChangesTheUnitWhileItIsOn_AndStopsWhenRemoved()
        {
            var game = TestGame.Start("LevelOne", "press Space", "wait 10", "click left 5.5 15.5");
            Unit captain = Find<Unit>("captain");

            Add<RageBuff>(captain);
            Add<RoomDamageBuff>(captain);
            Add<RoomArmorBuff>(captain);
            game.Run("wait 1");
            Assert.Equal("14-22<color=green> +15</color>", Stat("DamageContainer"));
            Assert.Equal("4<color=green> +2</color>", Stat("DefenseContainer"));
            captain.RemoveBuff("Rage");
            game.Run("wait 1");
            Assert.Equal("14-22<color=green> +5</color>", Stat("DamageContainer"));
            captain.RemoveBuff("RoomDamage");
            captain.RemoveBuff("RoomArmor");
            game.Run("wait 1");
            Assert.Equal("14-22", Stat("DamageContainer"));
            Assert.Equal("4", Stat("DefenseContainer"));

            // Healing: 10 a second; regeneration: 1 a second.
            captain.HitPoints = 100;
            Add<HealBuff>(captain);
            game.Run("wait 2.5s");
            Assert.Equal(120, captain.HitPoints);
            captain.RemoveBuff("Heal");
            Add<RoomDinnerBuff>(captain);
            game.Run("wait 3.5s");
            Assert.Equal(123, captain.HitPoints);
            captain.RemoveBuff("RoomDinner");
            game.Run("wait 2s");
            Assert.Equal(123, captain.HitPoints);
        }
    }
}
