/*
 * A decoration showing a random sprite from the forest sheet; integer Random.Range excludes its
 * maximum, so the index is 16 to 20.
 */
namespace Assets.Scripts.Objects
{
    using UnityEngine;

    public class ChoppedTree : Decoration
    {
        public new void Start()
        {
            base.Start();

            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/tilesets/summer/forest");
            GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(16, 21)];
        }
    }
}
