/*
 * Exercises the economy of the LevelSampleOutside scene: chopping and mining peasants, piles
 * picked up by a unit, the HUD counters, and peasants rerouted when their town hall is destroyed.
 * Most cases start the level through StartWithoutEnemies, so no enemy attacks the peasants. Stat
 * always reads the human player's totals. Peasants selects units by their GameObject name:
 * "Peasant" for the choppers and "Peasant-Mine" for the miners. RunUntilDelivered is the shared
 * check that each stat rise matches the loads the named peasants put down.
 */
using System;
using System.Linq;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Units.Human;
using Host;
using UnityEngine;
using Xunit;
using EResourceType = Assets.Scripts.Supplies.EResourceType;
using Mine = Assets.Scripts.Supplies.Mine;
using Tree = Assets.Scripts.Supplies.Tree;

namespace Tests
{
    /// <summary>Issue 6 on the economy level: chop, mine, the HUD counters, resource piles.</summary>
    public class EconomyTest
    {
        static Game StartWithoutEnemies()
        {
            // The hunter and the lancer are destroyed once the level has run a step after Space is
            // pressed, so only peasants remain in play.
            var game = TestGame.Start("LevelSampleOutside", "press Space", "wait 1");
            UnityEngine.Object.Destroy(GameObject.Find("hunter"));
            UnityEngine.Object.Destroy(GameObject.Find("lancer"));
            return game;
        }

        static int Stat(EResourceType type) { return TestGame.Human.RpManager.GetResourceStat(type); }

        static Peasant[] Peasants(string name)
        {
            // The match is on the exact object name, so every case depends on the scene's naming.
            // Spawned peasants do not carry these names and are not matched.
            return UnityEngine.Object.FindObjectsOfType<Peasant>().Where(p => p.name == name).ToArray();
        }

        /// <summary>Takes the scene's peasants off the map, for peasants a case places itself.</summary>
        static void RemovePeasants()
        {
            // Both scene groups are removed, the choppers and the miners, so the spawned pair are
            // the only peasants that can deliver anything.
            foreach (Peasant peasant in Peasants("Peasant").Concat(Peasants("Peasant-Mine")))
                UnityEngine.Object.Destroy(peasant.gameObject);
        }

        /// <summary>Sends the chopper, carrying a full load, to chop and the miner to the mine.</summary>
        static void SetToWork(Peasant chopper, Peasant miner)
        {
            // The 10 wood is added before Chop is activated, so the chopper starts its behavior
            // already full.
            chopper.AddResourceCarrying(EResourceType.WOOD, 10);
            chopper.ActivateBehavior(chopper.GetBehavior(Assets.Scripts.Enums.Behavior.Chop));
            // The mine is set on the behavior before activation, and FindObjectOfType picks the
            // first Mine it returns.
            var mining = (MineBehavior)miner.GetBehavior(Assets.Scripts.Enums.Behavior.Mine);
            mining.SetMine(UnityEngine.Object.FindObjectOfType<Mine>());
            miner.ActivateBehavior(mining);
        }

        /// <summary>Runs frames until the stat rises, checking the rise is the full loads (10 each) the named peasants put down.</summary>
        static void RunUntilDelivered(Game game, EResourceType type, string name)
        {
            // The baseline is taken once. The method returns at the first frame on which the stat
            // differs from it.
            int stat = Stat(type);
            for (int frame = 0; frame < 3000; frame++)
            {
                // The loads are summed just before each frame. If the stat changes during that
                // frame, the drop in carried loads must equal the rise. For example, two peasants
                // carrying 10 each: one delivers, so carried falls from 20 to 10 and the stat
                // rises by 10.
                int carried = Peasants(name).Sum(p => p.GetResourceCarrying(type));
                game.RunFrames(1);
                if (Stat(type) != stat)
                {
                    Assert.Equal(carried - Peasants(name).Sum(p => p.GetResourceCarrying(type)), Stat(type) - stat);
                    // Every delivery is checked to be a whole multiple of 10, the full load size.
                    Assert.Equal(0, (Stat(type) - stat) % 10);
                    return;
                }
            }
            // If 3000 frames pass with no change in the stat, the case fails here.
            throw new Exception("no " + type + " delivered");
        }

        [Fact]
        public void ChoppingPeasantsCarryTheirLoadToTheTownHallAndGoBackTillTheTreeIsGone()
        {
            var game = StartWithoutEnemies();
            // The single tree at y = 12.5 is given a capacity of 10, so one load empties it.
            Tree tree = UnityEngine.Object.FindObjectsOfType<Tree>().Single(t => t.transform.position.y == 12.5f);
            tree.Capacity = 10;

            RunUntilDelivered(game, EResourceType.WOOD, "Peasant");
            // A destroyed Unity object compares equal to null through the overloaded ==, so this
            // confirms the emptied tree was removed.
            Assert.True(tree == null);
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Tree>().Length);
            game.Run("wait 8s");
            // After 8 seconds every chopper is carrying wood again, which shows they moved on to
            // one of the two remaining trees.
            Assert.All(Peasants("Peasant"), p => Assert.True(p.GetResourceCarrying(EResourceType.WOOD) > 0));
            Assert.IsType<ChopBehavior>(Peasants("Peasant")[0].GetActiveBehavior());
            RunUntilDelivered(game, EResourceType.WOOD, "Peasant");
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MiningPeasantsBringGoldEachTripUntilTheMineIsEmpty()
        {
            var game = StartWithoutEnemies();
            Mine mine = UnityEngine.Object.FindObjectOfType<Mine>();

            for (int trip = 0; trip < 3; trip++)
            {
                RunUntilDelivered(game, EResourceType.GOLD, "Peasant-Mine");
                // After each trip the mine's capacity, the delivered gold and the gold still
                // carried add up to 10000. Gold is only moved, never created or lost.
                Assert.Equal(10000, mine.Capacity + Stat(EResourceType.GOLD) + Peasants("Peasant-Mine").Sum(p => p.GetResourceCarrying(EResourceType.GOLD)));
            }

            // With only 10 left, the next load empties the mine. The mine is then removed and the
            // miners are left with no active behavior.
            mine.Capacity = 10;
            game.Run("wait 8s");
            Assert.True(mine == null);
            Assert.All(Peasants("Peasant-Mine"), p => Assert.Null(p.GetActiveBehavior()));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PeasantsOfTheOtherPlayerBringTheirLoadsToTheirOwnPlayer_AFullOneFirstDeliversThenChops()
        {
            var game = StartWithoutEnemies();
            RemovePeasants();
            // Both peasants belong to the Chaos player, so their deliveries must raise Chaos's
            // stats and leave the human player's at 0.
            Peasant chopper = TestGame.Spawn<Peasant>("Units/Human/Peasant", TestGame.Chaos, 15, 11);
            Peasant miner = TestGame.Spawn<Peasant>("Units/Human/Peasant", TestGame.Chaos, 10, 15);
            // A tree by the cell the chopper leaves the town hall on.
            Assets.Scripts.Map.Map.Instance.PlaceObject(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Supplies/Tree")), Assets.Scripts.Map.Map.Instance.GetNode(5, 6));
            game.Run("wait 1");
            // A full chopper with no tree chosen goes to the town hall first.
            SetToWork(chopper, miner);

            Func<EResourceType, int> chaos = type => TestGame.Chaos.RpManager.GetResourceStat(type);
            // The wait lasts until Chaos has exactly 10 wood and 10 gold, one load of each, with a
            // limit of 3000.
            Assert.True(game.Until(() => chaos(EResourceType.WOOD) == 10 && chaos(EResourceType.GOLD) == 10, 3000));
            Assert.Equal(0, Stat(EResourceType.WOOD));
            Assert.Equal(0, Stat(EResourceType.GOLD));
            game.Run("wait 8s");
            Assert.True(chopper.GetResourceCarrying(EResourceType.WOOD) > 0, "back to chopping");
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PeasantsWalkingBackToATownHallThatIsDestroyedTakeTheirLoadsToAnother()
        {
            var game = StartWithoutEnemies();
            RemovePeasants();
            Peasant chopper = TestGame.Spawn<Peasant>("Units/Human/Peasant", TestGame.Human, 16, 11);
            Peasant miner = TestGame.Spawn<Peasant>("Units/Human/Peasant", TestGame.Human, 10, 16);
            // A second town hall at (4, 4) gives the peasants somewhere else to deliver.
            var spare = TestGame.Spawn<Assets.Scripts.Buildings.Building>("Building/Human/TownHall", TestGame.Human, 4, 4);
            game.Run("wait 1");
            // The miner starts with a full 10 gold, so right away both peasants are walking back
            // to a hall.
            miner.AddResourceCarrying(EResourceType.GOLD, 10);
            SetToWork(chopper, miner);

            game.Run("wait 2");
            // The scene's hall is found by its name and destroyed while the two are on their way.
            // Both stats reaching 10 then shows the loads went to the spare hall.
            UnityEngine.Object.Destroy(GameObject.Find("TownHall"));
            Assert.True(game.Until(() => Stat(EResourceType.WOOD) == 10 && Stat(EResourceType.GOLD) == 10, 3000));
            // Destroyed with the two inside, the hall lets them out again.
            Assert.True(game.Until(() => chopper.InBuilding != null && miner.InBuilding != null, 10));
            // Destroying the spare hall while they are inside must release them: InBuilding is
            // cleared and their sprites are shown again.
            UnityEngine.Object.Destroy(spare.gameObject);
            Func<Peasant, bool> outside = peasant => peasant.InBuilding == null && peasant.GetComponent<SpriteRenderer>().enabled;
            Assert.True(game.Until(() => outside(chopper) && outside(miner), 100));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheMinerOfTheRoomsLevelBringsGoldTripAfterTripToItsFourByFourTownHall()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            // The barrack would pay for its training from the same gold.
            TestGame.Find<Assets.Scripts.Buildings.Building>("Barrack").enabled = false;

            for (int trip = 0; trip < 3; trip++)
            {
                RunUntilDelivered(game, EResourceType.GOLD, "Peasant-Mine");
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HudShowsTheActivePlayersGoldWoodAndPopulation()
        {
            var game = StartWithoutEnemies();
            game.Run("wait 2");
            // Joins the text of each child slot of ResourceContainer, in order. The test reads
            // this as gold, wood and population.
            Func<string> hud = () => string.Join(" ", GameObject.Find("ResourceContainer").transform.Cast<Transform>().Select(slot => slot.GetComponentInChildren<UnityEngine.UI.Text>().text));
            // At the start no resources are held and the population reads 5/10.
            Assert.Equal("0 0 5/10", hud());

            RunUntilDelivered(game, EResourceType.GOLD, "Peasant-Mine");
            UnityEngine.Object.Destroy(Peasants("Peasant")[0].gameObject);
            game.Run("wait 2");
            // After one gold delivery and the loss of one chopper, the gold slot shows the current
            // stat and the population drops to 4/10.
            Assert.Equal(Stat(EResourceType.GOLD) + " 0 4/10", hud());
        }

        [Fact]
        public void AUnitNextToAPilePicksItUp()
        {
            var game = StartWithoutEnemies();
            Vector3 miner = Peasants("Peasant-Mine")[0].transform.position;
            // Selects the miner by clicking its position, then right-clicks (4.5, 15.5). Invariant
            // formatting keeps a '.' decimal point in the command.
            game.Run(FormattableString.Invariant($"click left {miner.x} {miner.y}"), "click right 4.5 15.5");
            int gold = Stat(EResourceType.GOLD), wood = Stat(EResourceType.WOOD);
            // The stats are recorded before each frame, so when the "+50 GOLD" popup appears, gold
            // and wood hold their values from just before the pickup. The search gives up after
            // 200 frames.
            for (int frame = 0; frame < 200 && !game.Texts().Contains("popupText: +50 GOLD"); frame++)
            {
                gold = Stat(EResourceType.GOLD);
                wood = Stat(EResourceType.WOOD);
                game.RunFrames(1);
            }

            // The same pickup also shows a wood popup, and both stats rise by exactly the amounts
            // shown.
            Assert.Contains("popupText: +30 WOOD", game.Texts());
            Assert.Equal(gold + 50, Stat(EResourceType.GOLD));
            Assert.Equal(wood + 30, Stat(EResourceType.WOOD));
            Assert.Empty(Engine.Errors);
        }
    }
}
