/*
 * Plays the LevelOne scene through scripted input strings such as "click", "press", "mouse" and
 * "wait", passed to Game.Run or stepped with RunFrames. It then checks unit positions, active
 * behaviours, resources, sprites and on-screen texts. Each test starts a fresh level through Level
 * and centres the camera with Look before clicking world coordinates. Most tests end by asserting
 * that Engine.Errors is empty, so any logged error fails them. Grid cell (x, y) is always clicked
 * at (x + 0.5, y + 0.5), its centre, and Captain, Gold and Wood re-read the scene on every access.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Buildings;
using Assets.Scripts.Buildings.Human;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Human;
using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>The orders of the action bar, building and training (issue 5), in LevelOne.</summary>
    public class OrdersTest
    {
        /// <summary>
        /// Looked up afresh on each read rather than cached, so it always refers to the object in
        /// the scene the current test started.
        /// </summary>
        static Unit Captain { get { return Find<Unit>("captain"); } }

        /// <summary>
        /// Read from the Human player's RpManager on each access; tests compare readings before and
        /// after an order to see what was paid.
        /// </summary>
        static int Gold { get { return Human.RpManager.GetResourceStat(EResourceType.GOLD); } }
        static int Wood { get { return Human.RpManager.GetResourceStat(EResourceType.WOOD); } }

        static Game Level()
        {
            // Every test here begins after "press Space" and a "wait 2" have already run.
            return TestGame.Start("LevelOne", "press Space", "wait 2");
        }

        /// <summary>Centres the camera, so that clicks near the point miss the screen edges and the HUD.</summary>
        static void Look(Game game, float x, float y)
        {
            Command.Instance.CameraControl.SetOnPosition(new Vector2(x, y));
            // The wait runs before the caller issues any click, so clicks are made against the
            // camera's new position.
            game.Run("wait 2s");
        }

        static void Near(Vector3 expected, Vector3 actual, float distance = 0.01f)
        {
            // Compares by straight-line distance, 0.01 world units by default; callers widen it
            // where a unit only has to end close to a point.
            Assert.True(Vector3.Distance(expected, actual) <= distance, "expected " + expected + ", was " + actual);
        }

        [Fact]
        public void RightClickOnGroundWalksAroundBlockedCellsToTheMarkedCell()
        {
            Game game = Level();
            // The barrack's cells 7-9 x 14-16 lie across the straight way from (5, 15) to (11, 15).
            Spawn<Building>("Building/Human/Barrack", Human, 8, 15);
            Look(game, 8, 17);

            // The left click selects the captain at cell (5, 15); the right click on open ground
            // orders the move and places the Marker at the target cell's centre.
            game.Run("click left 5.5 15.5", "click right 11.5 15.5");
            Near(new Vector3(11.5f, 15.5f), GameObject.Find("Marker").transform.position);

            // Records the largest distance from row 15.5 over 300 frames, to measure how far the
            // walk bent around the barrack.
            float detour = 0;
            for (int frame = 0; frame < 300; frame++)
            {
                game.RunFrames(1);
                detour = Mathf.Max(detour, Mathf.Abs(Captain.transform.position.y - 15.5f));
            }
            Near(new Vector3(11.5f, 15.5f), Captain.transform.position);
            // A detour of 2, to two decimals, means he walked along row 13.5 or 17.5, one row past
            // the barrack's rows 14-16 (15.5 ± 2).
            Assert.Equal(2, detour, 2);

            // On guard down to (11, 9), a barrack (cells 10-12 x 11-13) is put down across his way once he has set
            // off: he walks round it to the end of his round, without first turning back at it.
            Look(game, 11, 10);
            // G then a right click sets the end of the guard round; the 0.2 s wait lets him set
            // off before the barrack appears.
            game.Run("press G", "click right 11.5 9.5", "wait 0.2s");
            Spawn<Building>("Building/Human/Barrack", Human, 11, 12);
            // Top only grows if he moves north again, so it stays equal to start unless he turned
            // back; the loop stops at row 9.5 or after 300 frames.
            float start = Captain.transform.position.y, top = start;
            for (int frame = 0; frame < 300 && Captain.transform.position.y > 9.5f; frame++)
            {
                game.RunFrames(1);
                top = Mathf.Max(top, Captain.transform.position.y);
            }
            Assert.Equal(9.5, Captain.transform.position.y, 2);
            Assert.Equal(start, top);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AttackFightsTheClickedEnemyToItsDeathAndAttackMoveFightsOnTheWay()
        {
            Game game = Level();
            // Both out of the captain's sight: the intruder until he nears (2, 11).
            Unit enemy = Spawn<Unit>("Units/Chaos/Lancer", Chaos, 12, 15);
            Unit intruder = Spawn<Unit>("Units/Chaos/Lancer", Chaos, 0, 7);
            Look(game, 10, 13);

            // With A pressed, the right click on the enemy gives the attack order, and the Mark
            // child shows the enemy has been targeted.
            game.Run("click left 5.5 15.5", "press A", "click right 12.5 15.5");
            Assert.NotNull(enemy.GetComponentInChildren<Mark>());
            game.Run("wait 30s");
            // Unity's == on a destroyed object reports null, so this is how the test sees the
            // death.
            Assert.True(enemy == null, "the enemy died");

            // The attack-move tells its listeners when it starts and when it ends.
            var attackMove = Captain.GetBehavior(Assets.Scripts.Enums.Behavior.AttackMove);
            var events = new List<string>();
            // Both listeners append to the same list, so the final assert also checks their order
            // and that each fired once.
            attackMove.AddBehaviorStartDelegate(behavior => events.Add("start"));
            attackMove.AddBehaviorEndDelegate(behavior => events.Add("end"));
            game.Run("press A", "click right 2.5 11.5");
            Assert.NotNull(GameObject.Find("Marker"));
            game.Run("wait 40s");
            Assert.True(intruder == null, "the intruder died");
            // Allows 1.5 units, since only reaching the goal's area is checked here, not its exact
            // cell centre.
            Near(new Vector3(2.5f, 11.5f), Captain.transform.position, 1.5f);
            Assert.Null(Captain.GetActiveBehavior());
            Assert.Equal(new[] { "start", "end" }, events);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RightClickOnAnEnemyAttacksItAsTheAttackOrderDoes()
        {
            Game game = Level();
            Unit enemy = Spawn<Unit>("Units/Chaos/Lancer", Chaos, 12, 15);
            Look(game, 10, 13);

            // No A is pressed: the plain right click on an enemy alone must produce the
            // AttackBehavior.
            game.Run("click left 5.5 15.5", "click right 12.5 15.5");
            Assert.NotNull(enemy.GetComponentInChildren<Mark>());
            Assert.IsType<Assets.Scripts.AI.Behaviors.AttackBehavior>(Captain.GetActiveBehavior());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RangedUnitsHitWithOneMissileEachShot()
        {
            Game game = Level();
            string[] shooters = { "Units/Human/Ranger", "Units/Human/Ballista", "Units/Chaos/Hunter", "Units/Chaos/Necromancer" };
            var pairs = new List<Unit[]>();
            // Shooters 0 and 1 belong to Human and 2 and 3 to Chaos; each faces a Footman of the
            // other player three cells east, in rows 2, 9, 16 and 23.
            for (int i = 0; i < shooters.Length; i++)
            {
                Player owner = i < 2 ? Human : Chaos;
                Unit shooter = Spawn<Unit>(shooters[i], owner, 30, 2 + 7 * i);
                Unit target = Spawn<Unit>("Units/Human/Footman", owner == Human ? Chaos : Human, 33, 2 + 7 * i);
                pairs.Add(new[] { shooter, target });
            }
            game.Run("wait 1");
            foreach (Unit[] pair in pairs)
            {
                // Orders are given straight through the behaviour API, without clicks, so all four
                // shooters start together.
                var attack = (Assets.Scripts.AI.Behaviors.AttackBehavior)pair[0].GetBehavior(Assets.Scripts.Enums.Behavior.Attack);
                attack.setTarget(pair[1].gameObject);
                pair[0].ActivateBehavior(attack);
            }

            // Each target's hits: (frame, damage).
            var missiles = new HashSet<string>();
            // For each target, every frame in which its hit points fell adds (frame, amount lost);
            // the baseline is then updated so each loss counts only once.
            var hits = pairs.Select(pair => new List<float[]>()).ToList();
            float[] hitPoints = pairs.Select(pair => pair[1].HitPoints).ToArray();
            for (int frame = 0; frame < 150; frame++)
            {
                game.RunFrames(1);
                // A set keeps each missile name once, however many frames or shooters it appears
                // in.
                missiles.UnionWith(Object.FindObjectsOfType<Assets.Scripts.Units.Missile.Missile>().Select(m => m.name));
                for (int i = 0; i < pairs.Count; i++)
                {
                    if (pairs[i][1].HitPoints < hitPoints[i])
                        hits[i].Add(new[] { frame, hitPoints[i] - pairs[i][1].HitPoints });
                    hitPoints[i] = pairs[i][1].HitPoints;
                }
            }

            // The sorted names must be exactly these three; any other missile kind appearing fails
            // the test.
            Assert.Equal(new[] { "Arrow(Clone)", "ArrowBlack(Clone)", "FireBall(Clone)" }, missiles.OrderBy(m => m));
            // The first shot hits once, with the missile's damage; the next comes an attack later.
            for (int i = 0; i < pairs.Count; i++)
            {
                // Indexing the first hit also fails the test if a target was never hit.
                Assert.InRange(hits[i][0][1], 1, pairs[i][0].DamageMax);
                // Exactly one hit may fall within 40 frames of the first: with a first hit at
                // frame 50, only that hit may lie in frames 50-89, so one shot never lands twice.
                Assert.Single(hits[i], hit => hit[0] < hits[i][0][0] + 40);
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HoldStopsTheCaptainAndGuardPatrolsAndFightsIntruders()
        {
            Game game = Level();
            Look(game, 8, 17);

            // The captain is ordered towards (12, 15), and H stops him half a second into the
            // walk.
            game.Run("click left 5.5 15.5", "click right 12.5 15.5", "wait 0.5s", "press H", "wait 0.5s");
            Vector3 held = Captain.transform.position;
            game.Run("wait 2s");
            // Exact equality after two more seconds shows he did not move at all while held.
            Assert.Equal(held, Captain.transform.position);
            Assert.True(held.x < 11, "stopped short of the goal");
            Assert.Null(Captain.GetActiveBehavior());

            // The guard round runs straight north from where he stopped to row 19.5 in the same
            // column.
            game.Run("press G", "click right " + held.x + " 19.5");
            // Top starts below and bottom above every reachable row, so the first frame replaces
            // both.
            float top = 0, bottom = 30;
            for (int frame = 0; frame < 200; frame++)
            {
                game.RunFrames(1);
                top = Mathf.Max(top, Captain.transform.position.y);
                bottom = System.Math.Min(bottom, Captain.transform.position.y);
            }
            Assert.Equal(19.5, top, 2);
            Assert.Equal((double)held.y, bottom, 2);

            // Placed three cells east, at row 17, which lies between the round's ends, where the
            // patrol meets it.
            Unit intruder = Spawn<Unit>("Units/Chaos/Lancer", Chaos, (int)held.x + 3, 17);
            game.Run("wait 30s");
            Assert.True(intruder == null, "the intruder died");
            // After the fight he is back on his guard round, not idle.
            Assert.IsType<Assets.Scripts.AI.Behaviors.GuardBehavior>(Captain.GetActiveBehavior());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void APeasantBuildsWhatItsPlayerPaysForStageByStageAndNothingUnpaid()
        {
            Game game = Level();
            // The asserts below take these as the player's whole stock: the mill then costs 600
            // gold and 450 wood (700 - 100 and 500 - 50).
            Human.RpManager.AddResource(EResourceType.GOLD, 700);
            Human.RpManager.AddResource(EResourceType.WOOD, 500);
            Peasant builder = Spawn<Peasant>("Units/Human/Peasant", Human, 20, 10);
            // The sheet's first three sprites are the mill's stages, checked in order as it goes
            // up.
            Sprite[] sheet = Resources.LoadAll<Sprite>("Sprites/buildings/human/lumbermill");
            Look(game, 22, 12);

            // A site on another building's cells is refused, and nothing is paid.
            Spawn<Farm>("Building/Human/Farm", Human, 25, 14);
            // A mill site on the Farm's cell (25, 14); after four seconds no gold has gone and the
            // builder is idle.
            game.Run("click left 20.5 10.5", "press L", "click right 25.5 14.5", "wait 4s");
            Assert.Equal(700, Gold);
            Assert.Null(builder.GetActiveBehavior());
            // So is a site that runs off the map: the mill's cells 38-40 x 9-11 at its right edge.
            Look(game, 26, 12);
            game.Run("click left 20.5 10.5", "press L", "click right 39.5 10.5", "wait 1");
            Assert.Null(builder.GetActiveBehavior());
            Look(game, 22, 12);

            // A free site at (25, 10) is accepted; ten seconds lets the builder reach it and pay.
            game.Run("click left 20.5 10.5", "press L", "click right 25.5 10.5", "wait 10s");
            LumberMill mill = Object.FindObjectOfType<LumberMill>();
            Assert.Equal(100, Gold);
            Assert.Equal(50, Wood);
            // While building, the peasant cannot be selected or ordered.
            Assert.False(builder.IsInteractive());
            Assert.Same(sheet[0], mill.GetComponent<SpriteRenderer>().sprite);
            float hitPoints = mill.HitPoints;
            Assert.InRange(hitPoints, 1, 150);

            game.Run("wait 25s");
            Assert.Same(sheet[1], mill.GetComponent<SpriteRenderer>().sprite);
            // The second stage must have gained at least 250 hit points but not passed the full
            // 600.
            Assert.InRange(mill.HitPoints, hitPoints + 250, 600);

            game.Run("wait 25s");
            Assert.Same(sheet[2], mill.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal(600, mill.HitPoints, 0);
            Assert.Same(Human, mill.GetPlayer());
            Assert.Contains(mill, Human.GetBuildings());
            // The builder came out beside the mill, which keeps every cell, the builder's old one too.
            Assert.True(builder.IsInteractive());
            Assert.Null(builder.GetActiveBehavior());
            // The mill's own cell and the builder's new cell each point back to their object in
            // the map.
            Assert.Same(mill.gameObject, Map.Instance.GetNode(25, 10).GameEntity);
            Assert.Same(builder.gameObject, builder.GetNode().GameEntity);

            // 100 gold and 50 wood do not pay for a barrack: the peasant builds nothing and the player gets nothing.
            Peasant poor = Spawn<Peasant>("Units/Human/Peasant", Human, 20, 14);
            // B orders a barrack at (16, 14), which the remaining 100 gold and 50 wood cannot pay
            // for.
            game.Run("wait 1", "click left 20.5 14.5", "press B", "click right 16.5 14.5", "wait 6s");
            Assert.Null(Object.FindObjectOfType<Barrack>());
            Assert.Equal(100, Gold);
            Assert.Equal(50, Wood);
            Assert.True(poor.IsInteractive());
            Assert.Null(poor.GetActiveBehavior());
            Assert.DoesNotContain(Human.GetBuildings(), b => b is Barrack);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ABuildingTrainsAPaidUnitThatWalksToTheRallyPointAndNothingUnpaid()
        {
            Game game = Level();
            // 150 gold is exactly one peasant, since the gold is 0 right after the order.
            Human.RpManager.AddResource(EResourceType.GOLD, 150);
            // Cells 23-26 x 10-13 and 31-33 x 9-11.
            Building hall = Spawn<Building>("Building/Human/TownHall", Human, 25, 12);
            Building barrack = Spawn<Building>("Building/Human/Barrack", Human, 32, 10);
            Look(game, 27, 11);

            // Select the hall, train through its action icon, then set the rally point at cell
            // (28, 15) with a right click.
            game.Run("click left 25.5 12.5", "click ui CreatePeasantAction", "click right 28.5 15.5");
            Assert.Equal(0, Gold);
            game.Run("wait 19s");
            // After 19 s, three Peasant objects exist, the new one among them.
            Assert.Equal(3, Object.FindObjectsOfType<Peasant>().Length);
            game.Run("wait 1s");
            // The trained unit is the only Peasant with Unity's clone name; Single throws if there
            // is none or more than one.
            Peasant trained = Object.FindObjectsOfType<Peasant>().Single(p => p.name == "Peasant(Clone)");
            // It comes out beside the hall, 2 to 4 units from the hall's centre, before walking
            // on.
            Assert.InRange(Vector3.Distance(hall.transform.position, trained.transform.position), 2, 4);
            Assert.Same(Human, trained.GetPlayer());
            game.Run("wait 5s");
            Near(new Vector3(28.5f, 15.5f), trained.transform.position);

            // The barrack cannot pay for a footman now, and does not try again once the player can.
            game.Run("click left 32.5 10.5", "click ui CreateFootmanAction", "wait 1");
            Assert.Null(barrack.GetActiveBehavior());
            Human.RpManager.AddResource(EResourceType.GOLD, 300);
            Human.RpManager.AddResource(EResourceType.WOOD, 50);
            // A 31-second wait; no footman appears and the gold added later stays untouched, so
            // the refused order is not queued.
            game.Run("wait 31s");
            Assert.Null(Object.FindObjectOfType<Footman>());
            Assert.Equal(300, Gold);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HoveringAnActionIconShowsItsLabelDescriptionAndShortcut()
        {
            Game game = Level();
            game.Run("click left 5.5 15.5", "mouse ui AttackAction");
            // Single also checks that exactly one tooltip text is shown.
            string tooltip = game.Texts().Single(t => t.StartsWith("ActionTooltip: "));
            Assert.Contains(">Attack<", tooltip);
            Assert.Contains("Attack selected enemy unit", tooltip);
            Assert.Contains("Shortcut: <b><color=#eec10eff>A<", tooltip);

            // Moving the mouse back onto the map hides the tooltip.
            game.Run("mouse 5.5 15.5");
            Assert.DoesNotContain(game.Texts(), t => t.StartsWith("ActionTooltip: "));
        }

        [Fact]
        public void AnEnemyBuildingInSightCausesNoFaultAndTakesDamage()
        {
            Game game = Level();
            // Cells 4-6 x 19-21, within the captain's target search, which finds no unit to fight.
            Building barrack = Spawn<Building>("Building/Human/Barrack", Chaos, 5, 20);
            Spawn<Unit>("Units/Human/Ranger", Human, 12, 16);
            Look(game, 10, 15);
            // Merely having the building in sight must log no error, before any order is given.
            Assert.Empty(Engine.Errors);

            // The ranger is ordered to attack the building's cell with A and a right click.
            game.Run("click left 12.5 16.5", "press A", "click right 5.5 20.5", "wait 6s");
            Assert.True(barrack.HitPoints < barrack.MaxHitPoints, "the barrack took damage");
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StatsThatInitSetsOutliveStart()
        {
            Game game = Level();
            Spawn<Unit>("Units/Human/Ranger", Human, 8, 18);
            Peasant peasant = Spawn<Peasant>("Units/Human/Peasant", Human, 8, 20);
            Look(game, 8, 17);

            game.Run("click left 8.5 18.5");
            // Read through the selected ranger's detail panel, after the spawned units have
            // already run through Look's wait.
            Assert.Equal("7", Object.FindObjectOfType<Assets.Scripts.UI.UnitDetailContainer>().sightText.GetComponent<UnityEngine.UI.Text>().text);
            // Compared exactly, so MoveTime must keep the value the prefab sets at start-up.
            Assert.Equal(0.35f, peasant.MoveTime);
        }
    }
}
