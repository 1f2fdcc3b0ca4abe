using System.Linq;
using Assets.Scripts;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Enums;
using Assets.Scripts.Units.Human;
using UnityEngine;
using Xunit;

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
            footman.DamageMin = footman.DamageMax = 20;
            lancer.DamageMin = lancer.DamageMax = 0;
            lancer.Defense = 3;
            lancer.HitPoints = 24;

            game.Run("wait 0.9s");
            Assert.Null(footman.GetActiveBehavior());
            game.Run("wait 0.2s");
            Assert.IsType<AttackBehavior>(footman.GetActiveBehavior());

            game.Until(() => lancer.HitPoints != 24, 100);
            // 20 damage, less 10% for each of the 3 defense points.
            Assert.Equal(10, lancer.HitPoints);
            game.Until(() => lancer.IsState(State.Die), 200);
            Assert.Equal("die", lancer.AnimPlayer.activeClip.GetName());
            Assert.Equal(3, chaos.GetUnits().Count);

            game.Run("wait 2s");
            Assert.True(lancer == null);
            Assert.Equal(2, chaos.GetUnits().Count);
            Assert.Equal(7, Command.Instance.GetUnits().Count);
            Assert.Equal(new Vector3(31.5f, 10.5f), Object.FindObjectsOfType<Corpse>().Single().transform.position);
            Assert.Empty(Engine.Errors);
        }
    }
}
