/*
 * Plays the LevelRooms scene to check room capture and the rewards rooms give their owner, the
 * objective screen's game state, and the message, marker and popup UI. Tests spawn Human and Chaos
 * units inside rooms, let time pass with Game.Run waits, then read a room's owner and capture
 * progress, its banner's state, the capture sound and unit stat changes. Markers and Banner are
 * small readers shared by the tests. The two using aliases tell apart the banner State and the
 * objective State enums, which share one name.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Environment;
using Assets.Scripts.Level;
using Assets.Scripts.Level.Objectives;
using Assets.Scripts.Objects;
using Assets.Scripts.UI;
using Assets.Scripts.Units;
using UnityEngine;
using Xunit;
using static Tests.TestGame;
using BannerState = Assets.Scripts.Objects.State;
using Goal = Assets.Scripts.Level.Objectives.State;

namespace Tests
{
    /// <summary>Rooms, the objective screen and the messages, in the LevelRooms scene.</summary>
    public class RoomTest
    {
        static string[] Markers(Placeable placeable)
        {
            // Only direct children are enumerated, and only those carrying an Exclamation, by
            // name.
            return placeable.transform.Cast<Transform>().Where(t => t.GetComponent<Exclamation>() != null).Select(t => t.name).ToArray();
        }

        static BannerState Banner(string name) { return Find<Banner>(name).State; }

        [Fact]
        public void OneAloneCapturesOthersDrainThenCaptureAndTheArmoryBuffsEveryUnitOfItsOwner()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            Unit seargant = Find<Unit>("Seargant");
            Room armory = Find<Room>("ArmoryRoom");

            // A lone Human footman in the armory: after 5 s it is 40-50 along, and owned at 11.5
            // s.
            Unit footman = Spawn<Unit>("Units/Human/Footman", Human, 13, 19);
            game.Run("wait 5s");
            Assert.InRange(armory.GetCaptureProgress(Human), 40, 50);
            Assert.Null(armory.GetOwner());
            game.Run("wait 6.5s");
            Assert.Same(Human, armory.GetOwner());
            Assert.Equal(BannerState.Friendly, Banner("banner-armory"));
            Assert.EndsWith("room-ally-capture", armory.GetComponent<AudioSource>().clip.name);
            // The bonus reaches a unit already on the map, and the ranger spawned outside the room
            // a second later gets it too.
            Assert.Equal(2, seargant.GetDefenseChange());
            Unit ranger = Spawn<Unit>("Units/Human/Ranger", Human, 10, 10);
            game.Run("wait 1");
            Assert.Equal(2, ranger.GetDefenseChange());

            // Alone in the player's room, a Chaos unit drains it to neutral first, then takes it.
            Object.Destroy(footman.gameObject);
            Spawn<Unit>("Units/Chaos/Lancer", Chaos, 13, 19);
            game.Run("wait 11.5s");
            Assert.Null(armory.GetOwner());
            Assert.Equal(BannerState.Neutral, Banner("banner-armory"));
            Assert.Equal(0, seargant.GetDefenseChange());
            Assert.Equal(0, ranger.GetDefenseChange());
            game.Run("wait 11.5s");
            Assert.Same(Chaos, armory.GetOwner());
            Assert.Equal(BannerState.Enemy, Banner("banner-armory"));
            Assert.EndsWith("room-enemy-capture", armory.GetComponent<AudioSource>().clip.name);
        }

        [Fact]
        public void TheStorageRoomPaysItsOwnerAndTheAlchemyPotionsBuffTheOwnersUnitsInIt()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            // One footman goes to the storage room and one to the alchemy wing, so after 11.5 s
            // the player owns both.
            Spawn<Unit>("Units/Human/Footman", Human, 28, 11);
            Unit footman = Spawn<Unit>("Units/Human/Footman", Human, 5, 19);
            game.Run("wait 11.5s");
            int gold = Human.RpManager.GetResourceStat(Assets.Scripts.Supplies.EResourceType.GOLD);

            // The first capture of the alchemy wing brews both potions at once; a click on a button uses it.
            footman.HitPoints = 100;
            // This click uses the rage potion, giving a damage bonus of 10; the next click uses
            // the healing potion.
            game.Run("click left 3.5 20.5");
            Assert.Equal(10, footman.GetDamageChange());
            game.Run("click left 6.5 20.5", "wait 3s");
            Assert.True(footman.HitPoints > 100);
            Assert.False(GameObject.Find("rage-potion").GetComponentInChildren<PotionButton>().IsReady);

            game.Run("wait 20s");
            // Over 20 s the storage room must have paid more than 4 gold.
            Assert.True(Human.RpManager.GetResourceStat(Assets.Scripts.Supplies.EResourceType.GOLD) > gold + 4);

            // A potion brewed before the room was lost is used up and does nothing.
            var alchemy = Find<Assets.Scripts.Environment.Rooms.Alchemy>("AlchemyRoom");
            // Potions are brewed and the owner is reset, so the click uses up a potion of a room
            // no longer owned.
            alchemy.CreatePotions();
            alchemy.ResetOwner();
            game.Run("click left 6.5 20.5");
            Assert.False(GameObject.Find("healing-potion").GetComponentInChildren<PotionButton>().IsReady);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WithThreePlayersInARoomNoneCapturesIt()
        {
            // No wait is given here, so the third player joins the list before the rooms first
            // update.
            var game = TestGame.Start("LevelRooms", "press Space");
            // A third player, there before the rooms start.
            var third = new GameObject("Third").AddComponent<Player>();
            third.Active = true;
            Command.Instance.Players.Add(third);
            game.Run("wait 1");
            Spawn<Unit>("Units/Human/Footman", Human, 20, 19);
            // Players[1] is the level's second player, the one the other tests call Chaos.
            Spawn<Unit>("Units/Chaos/Lancer", Command.Instance.Players[1], 21, 19);
            Spawn<Unit>("Units/Chaos/Lancer", third, 22, 19);
            game.Run("wait 1s");
            Assert.Null(Find<Room>("WeaponryRoom").GetCapturingPlayer());
            // With three players present, none gets capture progress, not even the third.
            Assert.Equal(0, Find<Room>("WeaponryRoom").GetCaptureProgress(third));
        }

        [Fact]
        public void ObjectivesShowAsRowsAndDecideTheGameState()
        {
            var game = TestGame.Start("LevelRooms", "press Space", "wait 1");
            var screen = new GameObject("Objectives").AddComponent<ObjectiveScreen>();
            // Parented without keeping its world position, so the screen lays out inside UICanvas.
            screen.transform.SetParent(GameObject.Find("UICanvas").transform, false);
            screen.AddObjective("gem", "Return the Gem", Goal.Started, Importance.Mandatory);
            screen.AddObjective("storage", "Find the storage", Goal.Failed, Importance.Optional);
            Assert.Contains("gem: Return the Gem", game.Texts());
            // A failed optional objective does not lose the game while the mandatory one is only
            // started.
            Assert.Equal(GameState.Playing, screen.GetGameState());

            Find<Objective>("gem").SetState(Goal.Done);
            // Victory follows once every mandatory objective is done.
            Assert.Equal(GameState.Victory, screen.GetGameState());
            screen.AddObjective("captain", "Keep the Captain alive", Goal.Failed, Importance.Mandatory);
            // A failed mandatory objective turns the state to Defeat, even after a Victory.
            Assert.Equal(GameState.Defeat, screen.GetGameState());
        }

        [Fact]
        public void MessagesShowOneAfterAnotherMarkersAndPopupsComeAndGo()
        {
            var game = TestGame.Start("LevelRooms");
            // The intro's dialogue starts once the IntroCaptain has walked to his mark.
            game.Run("press Space", "wait 6s");
            Assert.Contains("Author: Sergeant", game.Texts());
            Assert.Contains("Text: Your orders, sir?", game.Texts());
            // The message also shows its speaker's icon sprite.
            Assert.NotNull(MessageContainer.Instance.transform.Cast<Transform>().First(t => t.name == "Icon").GetComponent<UnityEngine.UI.Image>().sprite);
            game.Run("wait 3s");
            Assert.Contains("Author: Captain", game.Texts());
            // Three seconds on, the next message has replaced the first rather than being added
            // beside it.
            Assert.DoesNotContain("Text: Your orders, sir?", game.Texts());

            Placeable captain = Find<Placeable>("Captain");
            ExclamationManager.Instance.Add(captain, ExclamationType.Mark);
            // A second Add replaces the first marker, so only Quest is left.
            ExclamationManager.Instance.Add(captain, ExclamationType.Quest);
            game.Run("wait 1");
            Assert.Equal(new[] { "Quest" }, Markers(captain));
            ExclamationManager.Instance.Remove(captain);
            game.Run("wait 1");
            Assert.Empty(Markers(captain));

            TextPopupManager.CreateTextPopup(captain.gameObject, "+7 GOLD", Color.yellow);
            game.Run("wait 0.5s");
            Assert.Contains("popupText: +7 GOLD", game.Texts());
            // Half a second in, the popup has risen above the captain and is still shown; by 1.1 s
            // it has gone.
            Assert.True(captain.GetComponentInChildren<TextPopup>().transform.localPosition.y > 0.2f);
            game.Run("wait 0.6s");
            Assert.DoesNotContain("popupText: +7 GOLD", game.Texts());
        }
    }
}
