/*
 * Drives the LevelOne scene to check the Captain's backpack: picking up items placed on the map,
 * the bonuses that carried passive items give his stats, and what clicking each slot does. Each
 * test starts through StartWithCaptain and then reads the result in two ways. Slots gathers the
 * labels shown in the ten ItemHolder panels, while the rendered texts and TestGame.Stat strings
 * show his health and stats.
 */
using System.Globalization;
using System.Linq;
using Assets.Scripts.Backpack;
using Assets.Scripts.Objects;
using Assets.Scripts.UI;
using Assets.Scripts.Units;
using Assets.Scripts.Utils;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Map = Assets.Scripts.Map.Map;

namespace Tests
{
    public class BackpackTest
    {
        /// <summary>LevelOne with the Captain selected; he carries its two potions.</summary>
        static Unit StartWithCaptain(out Game game)
        {
            // Space leaves the briefing. The left-click at 5.5, 15.5 hits the Captain's starting
            // cell, the same spot CommandTest uses for him.
            game = TestGame.Start("LevelOne", "press Space", "wait 10", "click left 5.5 15.5");
            return TestGame.Find<Unit>("captain");
        }

        /// <summary>The labels of the items the backpack panel shows, slot by slot.</summary>
        static string[] Slots()
        {
            // Empty holders are dropped by the Where, so the array is compact and an index in it
            // need not match the holder's number.
            return Enumerable.Range(1, 10).Select(i => TestGame.Find<ItemHolder>("ItemHolder" + i).GetGameObject())
                .Where(item => item != null).Select(item => item.GetComponent<BackpackItem>().Label).ToArray();
        }

        static GameObject PlaceItem(string prefab, float x, float y)
        {
            // Loads the named prefab from Prefabs/Decorations/Items and registers it as a
            // decoration on the map node under the given position.
            GameObject item = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Decorations/Items/" + prefab));
            item.transform.position = new Vector3(x, y, 0);
            Map.Instance.PlaceDecoration(item, Map.Instance.GetNodeFromVector(item.transform.position));
            return item;
        }

        [Fact]
        public void TheCaptainPicksUpItemsFromTheGround_TheyShowInHisBackpackWithLabelAndDescription()
        {
            StartWithCaptain(out Game game);
            string[] prefabs = { "Sword", "Ring", "Shoulder", "HealthPotion", "Key", "Gem", "RageScroll" };
            // Each item lies one cell further east along row 18.5. The right-click there orders
            // the Captain to it, and two seconds let him reach and pick it up, after which the
            // destroyed object compares equal to null.
            for (int i = 0; i < prefabs.Length; i++)
            {
                GameObject item = PlaceItem(prefabs[i], 4.5f + i, 18.5f);
                game.Run(string.Format(CultureInfo.InvariantCulture, "click right {0} 18.5", 4.5f + i), "wait 2s");
                Assert.True(item == null);
            }

            // The two potions he starts with come first, then the seven picked items in pickup
            // order: nine slots in all.
            Assert.Equal(new[] { "Health Potion", "Large Health Potion", "Captains Sword", "Emerald Ring", "Heavy Shoulders",
                "Health Potion", "Key", "Gem of Order", "Scroll of Rage" }, Slots());
            // The ninth holder is the Rage scroll's, so its image must be the Human race's scroll
            // icon.
            GameObject scroll = TestGame.Find<ItemHolder>("ItemHolder9").GetGameObject();
            Assert.Equal(SpriteManager.Instance.GetSprite(Assets.Scripts.Enums.Race.Human, "item_scroll_icon").name, scroll.GetComponent<Image>().sprite.name);

            var corners = new Vector3[4];
            TestGame.Find<RectTransform>("ItemHolder9").GetWorldCorners(corners);
            // Corners 0 and 2 are the holder's bottom-left and top-right, so their midpoint is its
            // centre. Hovering there brings up the tooltip with the label and description.
            Engine.MouseMove((corners[0] + corners[2]) * 0.5f);
            game.Run("wait 1");
            Assert.Contains("ItemLabel: Scroll of Rage", game.Texts());
            Assert.Contains("ItemDescription: Sends its reader into a rage", game.Texts());
        }

        [Fact]
        public void CarriedRingShouldersAndSwordAddMaxHpDefenseAndDamage_AsTheDetailPanelShows()
        {
            Unit captain = StartWithCaptain(out Game game);
            captain.Backpack.AddItem(new GameObject().AddComponent<RingItem>());
            captain.Backpack.AddItem(new GameObject().AddComponent<ShoulderItem>());
            captain.Backpack.AddItem(new GameObject().AddComponent<SwordItem>());
            game.Run("wait 1");

            // The 380 maximum shown without items (see CommandTest) becomes 430, so the ring adds
            // 50 to the maximum but not to the current hit points.
            Assert.Contains("HealthBarText: 380/430", game.Texts());
            // Base defense 4 is shown with the shoulders' +1 in green. The damage line works the
            // same way, adding +5 for the sword to the base 14-22.
            Assert.Equal("4<color=green> +1</color>", TestGame.Stat("DefenseContainer"));
            Assert.Equal("14-22<color=green> +5</color>", TestGame.Stat("DamageContainer"));
        }

        [Fact]
        public void ClickingAPotionHealsAndRemovesIt_TheScrollEnrages_PassiveItemsAndEmptySlotsDoNothing()
        {
            Unit captain = StartWithCaptain(out Game game);
            captain.Backpack.AddItem(new GameObject().AddComponent<RingItem>());
            // Picking through Pickable skips the walk. Behind the two starting potions and the
            // ring, the scroll lands in the fourth slot.
            PlaceItem("RageScroll", 1.5f, 1.5f).GetComponent<Pickable>().Pick(captain);
            captain.HitPoints = 100;

            // Slot 1 holds the Health Potion: clicking it raises 100 HP to 200 and removes it, so
            // every later item shifts up one slot.
            game.Run("click ui ItemHolder1");
            Assert.Equal(200, captain.HitPoints);
            // The scroll moved up a slot: the last one is empty now.
            game.Run("click ui ItemHolder4", "click ui ItemHolder2");
            Assert.Equal(new[] { "Large Health Potion", "Emerald Ring", "Scroll of Rage" }, Slots());
            Assert.Equal("14-22", TestGame.Stat("DamageContainer"));

            // The scroll, now third, is used up and adds +10 damage. The hit points stay at 200,
            // so the rage does not heal.
            game.Run("click ui ItemHolder3");
            Assert.Equal(new[] { "Large Health Potion", "Emerald Ring" }, Slots());
            Assert.Equal("14-22<color=green> +10</color>", TestGame.Stat("DamageContainer"));
            Assert.Equal(200, captain.HitPoints);
        }
    }
}
