/*
 * Plays LevelOne through mouse and keyboard scripts. It checks box selection with its twelve-unit
 * cap and power order, control groups stored with Ctrl and a digit and cycled with Tab, the cursor
 * colour over different targets, and pausing with Escape. Level starts each test three seconds
 * into the level. The assertions read the Human player's selection, Command's state and the
 * rendered texts.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Map;
using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>The player's hand on the LevelOne scene: selection, control groups, cursor, pause.</summary>
    public class CommandTest
    {
        static Game Level()
        {
            return TestGame.Start("LevelOne", "press Space", "wait 3s");
        }

        [Fact]
        public void BoxSelectsUpToTwelveOwnUnitsStrongestFirstElseABuildingAndAClickClears()
        {
            var game = Level();
            // Six rangers along row 16 and six footmen along row 17, at columns 6 to 11, all lie
            // inside the box dragged from 4, 14 to 13, 18. So does the lancer at 12, 16, while the
            // farm at 15, 18 lies outside it.
            var rangers = Enumerable.Range(6, 6).Select(x => Spawn<Selectable>("Units/Human/Ranger", Human, x, 16)).ToList();
            var footmen = Enumerable.Range(6, 6).Select(x => Spawn<Selectable>("Units/Human/Footman", Human, x, 17)).ToList();
            Selectable lancer = Spawn<Selectable>("Units/Chaos/Lancer", Chaos, 12, 16);
            Selectable farm = Spawn<Selectable>("Building/Human/Farm", Human, 15, 18);
            game.Run("wait 2", "drag left 4 14 13 18");

            var selected = Human.GetSelected();
            // The captain and the first 11 own units met, sorted by power: the last footman is left out.
            Assert.Equal(new[] { 10, 2, 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 }, selected.Select(s => s.Power));
            // After the captain come the first five footmen and all six rangers, so 1 + 5 + 6
            // fills the twelve. The sixth footman is the one left out.
            Assert.True(selected.Skip(1).ToHashSet().SetEquals(footmen.Take(5).Concat(rangers)));
            Assert.All(selected, s => Assert.True(s.Selector.activeSelf));
            Assert.False(footmen[5].Selector.activeSelf);
            Assert.DoesNotContain(lancer, selected);
            Assert.NotNull(GameObject.Find("UnitsListContainer"));

            // A tiny box over the captain's cell selects him alone. The units list gives way to
            // his detail panel with his portrait name, 380 HP and three stat texts.
            game.Run("drag left 5 15 5.8 15.8");
            Assert.Equal("captain", Human.GetSelected().Single().name);
            Assert.Null(GameObject.Find("UnitsListContainer"));
            var texts = game.Texts().ToList();
            foreach (string text in new[] { "PortraitText: Captain", "HealthBarText: 380/380", "Text: 14-22", "Text: 4", "Text: 1" })
                Assert.Contains(text, texts);

            // This box covers only the farm, so with no unit inside, the building is selected.
            game.Run("drag left 14.5 17.5 16 19");
            Assert.Same(farm, Human.GetSelected().Single());

            // A click on empty ground at 9, 20 clears the selection, hides the farm's selector and
            // closes the detail panel.
            game.Run("click left 9 20");
            Assert.Empty(Human.GetSelected());
            Assert.False(farm.Selector.activeSelf);
            Assert.Null(GameObject.Find("UnitDetailContainer"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CtrlDigitStoresRecallDropsTheDeadAndTabMovesToTheNextKind()
        {
            var game = Level();
            Selectable footman = Spawn<Selectable>("Units/Human/Footman", Human, 7, 17);
            Selectable ranger = Spawn<Selectable>("Units/Human/Ranger", Human, 8, 17);
            // The box takes the captain, the footman and the ranger. Pressing 3 while LeftControl
            // is held stores them as group 3.
            game.Run("wait 2", "drag left 4 14 9 18", "key down LeftControl", "press Alpha3", "key up LeftControl");
            // Clearing the selection and pressing 3 alone recalls the group in the order captain,
            // footman, ranger.
            game.Run("click left 9 20", "press Alpha3");
            Assert.Equal(new[] { "captain", footman.name, ranger.name }, Human.GetSelected().Select(s => s.name));
            // The current group is the first kind, holding only the Captain.
            Assert.Equal("Captain", Command.Instance.GetCurrentlySelectedGroup().selectedUnits.Single().GetType().Name);

            // Tab moves on to the footman's kind and marks him SelectGroup. Two more presses pass
            // the ranger and wrap back to the captain.
            game.Run("press Tab");
            Assert.Same(footman, Command.Instance.GetFirstSelectedInCurrentGroup());
            Assert.True(footman.SelectGroup);
            game.Run("press Tab", "press Tab");
            Assert.Equal("captain", Command.Instance.GetFirstSelectedInCurrentGroup().name);

            // A unit that died since the group was stored is not recalled.
            footman.ChangeHp(-1000);
            // A change of -1000 HP kills the footman. Three seconds later he is gone, and the
            // recall brings back only the captain and the ranger.
            game.Run("wait 3s", "click left 9 20", "press Alpha3");
            Assert.Equal(new[] { "captain", ranger.name }, Human.GetSelected().Select(s => s.name));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CursorIsGreenOverOwnUnitsRedOverOthersYellowOverAUsableObject()
        {
            var game = Level();
            Spawn<Selectable>("Units/Chaos/Lancer", Chaos, 12, 16);
            var doors = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Decorations/Doors"));
            // Doors placed at cell 8, 13 give a usable object for the yellow cursor.
            Map.Instance.PlaceObject(doors, Map.Instance.GetNode(8, 13));
            game.Run("wait 2");

            // Cell centres in turn: the captain gives green, the lancer red, the doors yellow, and
            // empty ground at 9, 19 the default cursor.
            game.Run("mouse 5.5 15.5");
            Assert.Equal(CursorState.Green, Command.Instance.CursorState);
            game.Run("mouse 12.5 16.5");
            Assert.Equal(CursorState.Red, Command.Instance.CursorState);
            game.Run("mouse 8.5 13.5");
            Assert.Equal(CursorState.Yellow, Command.Instance.CursorState);
            game.Run("mouse 9 19");
            Assert.Equal(CursorState.Default, Command.Instance.CursorState);

            // The picked Attack action shows the sword, over anything, until its click or a cancel.
            game.Run("click left 5.5 15.5", "press A");
            Assert.Equal(CursorState.Red, Command.Instance.CursorState);
            // Right-clicking empty ground issues the attack order and resets the cursor. Pressing
            // A again and then clicking CancelAction also leaves it at default.
            game.Run("click right 9 19");
            Assert.Equal(CursorState.Default, Command.Instance.CursorState);
            game.Run("press A", "click ui CancelAction", "mouse 9 19");
            Assert.Equal(CursorState.Default, Command.Instance.CursorState);
        }

        [Fact]
        public void EscapePausesAndUnpauses()
        {
            var game = Level();
            // This hunter moves on its own, so its position shows whether game time runs.
            Transform hunter = GameObject.Find("hunter-guarding-1").transform;

            game.Run("press Escape");
            // The position is read after pausing. It must not change during the paused second, and
            // it must change once play resumes.
            Vector3 at = hunter.position;
            game.Run("wait 1s");
            // Time.timeScale is 0 while paused and back to 1 after the second Escape.
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("StateText: Paused", game.Texts());
            Assert.Equal(at, hunter.position);

            game.Run("press Escape", "wait 1s");
            Assert.Equal(1, Time.timeScale);
            Assert.DoesNotContain("StateText: Paused", game.Texts());
            Assert.NotEqual(at, hunter.position);
        }
    }
}
