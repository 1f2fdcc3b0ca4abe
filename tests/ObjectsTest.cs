/*
 * Tests LevelDemo's interactive objects through the Demo helpers. Start waits for the Captain's
 * retreat to end and then selects him. Cell turns a named object into its map node. RightClick and
 * Use move the view and right-click a point or a named object, then wait for the action to finish.
 * The cases cover doors, the lever with its hidden doors, the magic doors with their key,
 * storables, torches with their trap marks, and the sealed spike area.
 */
using System.Globalization;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Map;
using Assets.Scripts.Objects;
using Assets.Scripts.Units.Human;
using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>LevelDemo from the host, with the Captain selected once his opening retreat is over.</summary>
    public static class Demo
    {
        public static Game Start()
        {
            // After 11 seconds the Captain's retreat is over, and clicking (7.5, 15.5) selects
            // him.
            return TestGame.Start("LevelDemo", "press Space", "wait 11s", "click left 7.5 15.5");
        }

        public static Node Cell(string name) { return Map.Instance.GetNodeFromVector(GameObject.Find(name).transform.position); }

        /// <summary>Scrolls the view to the point and right-clicks it: the Captain walks there, or uses what is there.</summary>
        public static void RightClick(this Game game, Vector3 p, string wait)
        {
            Command.Instance.CameraControl.SetOnPosition(p);
            // Waits 40 steps after moving the camera before clicking, and formats the point with a
            // '.' decimal point.
            game.Run("wait 40", string.Format(CultureInfo.InvariantCulture, "click right {0} {1}", p.x, p.y), "wait " + wait);
        }

        public static void Use(this Game game, string name, string wait) { game.RightClick(GameObject.Find(name).transform.position, wait); }
    }

    public class ObjectsTest
    {
        [Fact]
        public void DoorOpensForAUnitUnlessLockedAndBlocksAgainOnceClosed()
        {
            var game = Demo.Start();
            var retreat = Find<Doors>("wooden_doors_retreat");
            // The door sprites are loaded from the wooden_door sheet, which supplies the closed
            // sprite (index 0) and the open sprite (index 1) compared below.
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/wooden_door");
            // Closed and locked by LevelDemo once the Captain had walked through it.
            Assert.False(retreat.Opened);
            Assert.False(Demo.Cell("wooden_doors_retreat").IsWalkable());

            // Using the locked retreat door changes nothing: it stays closed and blocking.
            game.Use("wooden_doors_retreat", "3s");
            Assert.False(retreat.Opened);
            Assert.Same(sprites[0], retreat.GetComponent<SpriteRenderer>().sprite);
            Assert.False(Demo.Cell("wooden_doors_retreat").IsWalkable());

            game.Use("alchemist_doors", "4s");
            var doors = Find<Doors>("alchemist_doors");
            Assert.True(doors.Opened);
            Assert.Same(sprites[1], doors.GetComponent<SpriteRenderer>().sprite);
            Assert.Same(Resources.Load<AudioClip>("Sound/environment/wooden-door-open"), doors.GetComponent<AudioSource>().clip);
            Assert.True(Demo.Cell("alchemist_doors").IsWalkable());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LeverSlidesHiddenDoorsAndMagicDoorsLetInOnlyTheRatsKey()
        {
            var game = Demo.Start();
            var hidden = Find<HiddenDoors>("hidden_doors_1");
            Node from = hidden.Node;
            game.Use("lever_hidden_doors_1", "6s");
            // The lever slides both hidden doors one cell along. The first door now occupies node
            // (11, 18), and its old node becomes walkable.
            Assert.Equal(new Vector3(11.5f, 18.5f), hidden.transform.position);
            Assert.Equal(new Vector3(11.5f, 19.5f), Find<HiddenDoors>("hidden_doors_2").transform.position);
            Assert.Same(hidden.gameObject, Map.Instance.GetNode(11, 18).GameEntity);
            Assert.True(from.IsWalkable());

            // A footman, as any unit, carries a backpack for the key.
            Footman footman = Spawn<Footman>("Units/Human/Footman", Human, 8, 17);
            game.Run("wait 1", "click left 8.5 17.5");
            game.Use("magic_doors_trap", "5s");
            // Without the key, the magic doors cost the Footman 15 hit points and stay blocking.
            Assert.Equal(footman.GetMaxHitpoints() - 15, footman.HitPoints);
            Assert.False(Demo.Cell("magic_doors_trap").IsWalkable());

            game.Use("fat_rat", "5s");
            Assert.True(GameObject.Find("fat_rat") == null);
            // Using the fat rat removes it and puts WizardKey in the Footman's backpack, where
            // HasItem returns an index above -1.
            Assert.True(footman.Backpack.HasItem("WizardKey") > -1);

            game.Use("magic_doors_trap", "5s");
            Assert.True(Demo.Cell("magic_doors_trap").IsWalkable());
            // With the key, the doors open, the key is consumed, and no further damage is taken.
            Assert.Equal(-1, footman.Backpack.HasItem("WizardKey"));
            Assert.Equal(footman.GetMaxHitpoints() - 15, footman.HitPoints);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UsedStorablesPlaceTheirObjectsOnFreeCellsAroundThem()
        {
            var game = Demo.Start();
            // Each storable, paired with the number of items it should place, is used in turn. Its
            // new pickables are found by comparing with the ones present before.
            foreach (var (name, count) in new[] { ("chest", 2), ("shelf", 3), ("bookshelf", 3), ("trapdoors", 1) })
            {
                var before = Object.FindObjectsOfType<Pickable>();
                game.Use(name, "5s");
                Vector3 at = GameObject.Find(name).transform.position;
                var placed = Object.FindObjectsOfType<Pickable>().Except(before).ToList();
                Assert.Equal(count, placed.Count);
                foreach (Pickable item in placed)
                {
                    Assert.Same(item.gameObject, item.Node.GameEntity);
                    // Each item occupies its node and lies between 0.9 and 4.5 from the storable.
                    Assert.InRange(Vector3.Distance(at, item.transform.position), 0.9f, 3 * 1.5f);
                }
            }
            // All items stand on distinct nodes: 2 + 3 + 3 + 1 = 9.
            Assert.Equal(9, Object.FindObjectsOfType<Pickable>().Select(item => item.Node).Distinct().Count());

            // A chest on the map's left edge, holding one potion six times: each copy on a cell of its own,
            // though the edge leaves four free cells beside it and the Captain.
            var edge = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Decorations/Chest"));
            // The same HealthPotion prefab is listed six times, so the chest must place six
            // separate copies.
            edge.GetComponent<Chest>().gameObjects = Enumerable.Repeat(Resources.Load<GameObject>("Prefabs/Decorations/Items/HealthPotion"), 6).ToList();
            Map.Instance.PlaceObject(edge, Map.Instance.GetNode(0, 12));
            var old = Object.FindObjectsOfType<Pickable>();
            game.RightClick(edge.transform.position, "8s");
            var copies = Object.FindObjectsOfType<Pickable>().Except(old).ToList();
            Assert.Equal(6, copies.Count);
            // Each copy stands on its own node and occupies it.
            Assert.Equal(6, copies.Select(item => item.Node).Distinct().Count());
            Assert.All(copies, item => Assert.Same(item.gameObject, item.Node.GameEntity));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TrapTorchTogglesAndItsFakeTrapsMarksFollowIt()
        {
            var game = Demo.Start();
            var torch = Find<Torch>("trap_torch_3");
            // Lighting trap_torch_3 sets the light of fake trap 14's mark to 3, while fake trap
            // 1's mark stays at 0.
            game.Use("trap_torch_3", "9s");
            Assert.True(torch.Burning);
            Assert.Equal(3f, GameObject.Find("spike_trap_fake_14").GetComponentInChildren<Light>().intensity);
            Assert.Equal(0f, GameObject.Find("spike_trap_fake_1").GetComponentInChildren<Light>().intensity);

            // Using the torch again quenches it, and the mark's light falls to 0 or below.
            game.Use("trap_torch_3", "2s");
            Assert.False(torch.Burning);
            Assert.True(GameObject.Find("spike_trap_fake_14").GetComponentInChildren<Light>().intensity <= 0);

            // A torch on a stand sounds as it is lit and quenched.
            var stand = new GameObject("stand_torch");
            stand.AddComponent<SpriteRenderer>();
            stand.AddComponent<StandTorch>();
            Map.Instance.PlaceObject(stand, Map.Instance.GetNode(21, 18));
            game.Run("wait 1");
            Assert.Same(Resources.Load<AudioClip>("Sound/environment/torch-on"), stand.GetComponent<AudioSource>().clip);
            game.Use("stand_torch", "3s");
            Assert.False(stand.GetComponent<StandTorch>().Burning);
            Assert.Same(Resources.Load<AudioClip>("Sound/environment/torch-off"), stand.GetComponent<AudioSource>().clip);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SpikeAreaSealsAndDarkensOnEntryAndOnlyItsArmedTrapHurts()
        {
            var game = Demo.Start();
            var door = Find<HiddenDoors>("hidden_doors_3");
            Light light = Command.Instance.CameraControl.Light;
            game.Use("lever_hidden_doors_2", "6s");
            // The second lever moves hidden_doors_3 to (12.5, 16.5), which opens the way into the
            // spike area.
            Assert.Equal(new Vector3(12.5f, 16.5f), door.transform.position);

            Captain captain = Find<Captain>("Captain");
            // Entering the area slides the door to (13.5, 15.5), turns the light intensity down to
            // 0 or below, and costs the Captain 5 to 9 hit points.
            game.RightClick(new Vector3(16.5f, 15.5f), "6s");
            Assert.Equal(new Vector3(13.5f, 15.5f), door.transform.position);
            Assert.True(light.intensity <= 0);
            Assert.InRange(captain.GetMaxHitpoints() - captain.HitPoints, 5, 9);

            float hp = captain.HitPoints;
            game.RightClick(new Vector3(18.5f, 15.5f), "3s");
            // Walking on to (18.5, 15.5) costs nothing.
            Assert.Equal(hp, captain.HitPoints);
            // Armed under the idle Captain, as LevelRooms arms its traps.
            Object.FindObjectsOfType<SpikeTrap>().Single(trap => !trap.Activated).Activate();
            game.Run("wait 2");
            Assert.InRange(hp - captain.HitPoints, 5, 9);

            // Leaving to (22.5, 15.5) raises the light back to at least 0.5.
            game.RightClick(new Vector3(22.5f, 15.5f), "5s");
            Assert.True(light.intensity >= 0.5f);
            Assert.Empty(Engine.Errors);
        }
    }
}
