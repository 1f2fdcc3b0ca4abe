/*
 * Checks LevelDemo's opening events. Nine guards patrol between start and end marker cells. The
 * Captain retreats to his own marker and only then becomes selectable. In the ambush he brings in
 * three wounded units, and the medic's potion heals them.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Backpack;
using Assets.Scripts.Map;
using Assets.Scripts.Objects;
using Assets.Scripts.Spells.Buffs;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Human;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelDemoTest
    {
        [Fact]
        public void GuardsPatrolCaptainRetreatsAndTheMedicHealsTheAmbushWounded()
        {
            var game = TestGame.Start("LevelDemo", "press Space", "wait 1");
            var routes = new List<(Unit guard, Node start, Node end)>();
            foreach (string route in new[] { "lancer_1", "lancer_2", "lancer_3", "lancer_4", "lancer_5", "hunter_1", "hunter_2", "necromancer_1", "necromancer_2" })
            {
                // The marker names come from the route by replacing its underscore. For example,
                // "lancer_1" gives "event_guard_lancer_start_1" and "event_guard_lancer_end_1".
                Node start = Demo.Cell("event_guard_" + route.Replace("_", "_start_"));
                // Each guard is the first unit of player 0 standing on that start cell.
                Unit guard = Command.Instance.Players[0].GetUnits().First(u => u.GetNode() == start);
                Assert.IsType<GuardBehavior>(guard.GetActiveBehavior());
                routes.Add((guard, start, Demo.Cell("event_guard_" + route.Replace("_", "_end_"))));
            }
            Captain captain = TestGame.Find<Captain>("Captain");
            Assert.False(captain.CanBeSelected);

            // Each guard walks to its end marker and back; meanwhile the Captain retreats.
            var atEnd = new HashSet<Unit>();
            var back = new HashSet<Unit>();
            // The run is 40 rounds of 25 steps, with positions sampled between rounds. A guard
            // counts as back only if it is seen on its start cell after it has been seen on its
            // end cell.
            for (int i = 0; i < 40; i++)
            {
                game.Run("wait 25");
                foreach (var (guard, start, end) in routes)
                {
                    if (guard.GetNode() == end) atEnd.Add(guard);
                    else if (guard.GetNode() == start && atEnd.Contains(guard)) back.Add(guard);
                }
            }
            Assert.Equal(9, back.Count);
            Assert.Same(Demo.Cell("event_captain_end"), captain.GetNode());
            Assert.True(captain.CanBeSelected);
            Assert.False(TestGame.Find<Doors>("wooden_doors_retreat").Opened);
            // The retreat door is closed and cannot be opened once the Captain has passed through
            // it.
            Assert.False(TestGame.Find<Doors>("wooden_doors_retreat").CanBeOpened);

            // The ambush: the Captain, carrying the medic potion, walks onto its marker.
            captain.Backpack.AddItem(new GameObject("MedicPotionItem").AddComponent<MedicPotionItem>());
            game.Run("click left 7.5 15.5");
            game.RightClick(GameObject.Find("event_ambush_1").transform.position, "12s");
            // Distinct counts each unit once. The human side gains units in the ambush, and player
            // 0 ends with 9 + 4 + 5 units.
            Assert.Equal(1 + 3 + 2 + 3, TestGame.Human.GetUnits().Distinct().Count());
            Assert.Equal(9 + 4 + 5, Command.Instance.Players[0].GetUnits().Distinct().Count());
            // The wounded are the human units that cannot be selected, and there must be exactly
            // three of them.
            var wounded = TestGame.Human.GetUnits().Where(u => !u.CanBeSelected).ToList();
            Assert.Equal(3, wounded.Count);
            // Each with a bleeding mark above it.
            Assert.All(wounded, u => Assert.NotNull(u.GetComponentInChildren<WoundedBuff>().GetComponent<SpriteRenderer>().sprite));

            // The medic is used twice. Afterwards the potion is gone from the backpack (HasItem
            // returns -1), each wounded unit can be selected again, and its WoundedBuff has been
            // replaced by a HealBuff.
            game.Use("medic", "6s");
            game.Use("medic", "3s");
            Assert.Equal(-1, captain.Backpack.HasItem("MedicPotionItem"));
            Assert.All(wounded, u => Assert.True(u.CanBeSelected));
            Assert.All(wounded, u => Assert.Null(u.GetComponentInChildren<WoundedBuff>()));
            Assert.All(wounded, u => Assert.NotNull(u.GetComponentInChildren<HealBuff>()));
            Assert.Empty(Engine.Errors);
        }
    }
}
