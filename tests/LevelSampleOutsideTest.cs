/*
 * Checks LevelSampleOutside's scripted start. The camera begins near LevelSampleOutside's
 * CameraStart and glides to exactly CameraEnd. The named peasants chop or mine, and the inactive
 * player's units attack-move until all of them are near the town hall.
 */
using System.Linq;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Buildings.Human;
using Assets.Scripts.Level;
using Assets.Scripts.Units;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelSampleOutsideTest
    {
        [Fact]
        public void CameraGlidesPeasantsChopAndMineAndTheEnemiesAttackMoveToTheTownHall()
        {
            var game = TestGame.Start("LevelSampleOutside", "press Space", "wait 5");
            var level = Camera.main.GetComponent<LevelSampleOutside>();
            Unit[] units = Object.FindObjectsOfType<Unit>();
            // Early on, the camera is still within 0.5 of its start position.
            Assert.True(Vector3.Distance(level.CameraStart, Camera.main.transform.position) < 0.5f);
            Assert.All(units.Where(u => u.name == "Peasant"), u => Assert.IsType<ChopBehavior>(u.GetActiveBehavior()));
            Assert.All(units.Where(u => u.name == "Peasant-Mine"), u => Assert.IsType<MineBehavior>(u.GetActiveBehavior()));
            // Units whose player is not active are treated as the enemies, and each must be
            // running AttackMoveBehavior.
            Assert.All(units.Where(u => !u.GetPlayer().Active), u => Assert.IsType<AttackMoveBehavior>(u.GetActiveBehavior()));

            game.Run("wait 40s");
            Assert.Equal(level.CameraEnd, Camera.main.transform.position);
            // On the way they fight the peasants they meet, so they arrive within a minute or so.
            Vector3 townHall = Object.FindObjectOfType<TownHall>().transform.position;
            Unit[] enemies = units.Where(u => !u.GetPlayer().Active).ToArray();
            // Every enemy must get within 4 of the town hall before Until's limit of 3000 runs
            // out.
            Assert.True(game.Until(() => enemies.All(u => Vector3.Distance(townHall, u.transform.position) < 4), 3000));
        }
    }
}
