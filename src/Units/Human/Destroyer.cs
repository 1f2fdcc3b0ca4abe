/*
 * Defines a one-tile unit with power 2 that uses the footman icon, creates its own animation
 * player, and in its AddWalkableTiles override adds water tiles to the tiles it may walk on.
 */
using Assets.Scripts.Animations;
using Assets.Scripts.Tiles;
using Assets.Scripts.Utils;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Units.Human
{
    public class Destroyer : Unit
    {
        protected override void Init()
        {
            Width = 1;
            Height = 1;
            Power = 2;
            Icon.GetComponent<UnityEngine.UI.Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon");

            AnimPlayer = new AnimationPlayer(gameObject);
        }

        protected override void AddWalkableTiles()
        {
            WalkableTiles.Add(TileType.Water);
        }
    }
}
