/*
 * A Storable that opens with a three-frame animation and a sound, and places its contents once the
 * animation reaches the third frame.
 */
namespace Assets.Scripts.Objects
{
    using Assets.Scripts.Animations;
    using Assets.Scripts.Backpack;
    using Assets.Scripts.Units;

    using UnityEngine;


    public class Chest : Storable
    {
        private bool _objectsPlaced = false;

        public new void Awake()
        {
            base.Awake();
            var sprites = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/chest");
            Clip clip = new Clip("open");
            clip.CreateFrame(sprites[1], 0.1f);
            clip.CreateFrame(sprites[2], 0.1f);
            clip.CreateFrame(sprites[3], 0.1f);
            AnimPlayer.AddClip(clip);
            audioSource.clip =  Resources.Load<AudioClip>("Sound/items/chest-open");
        }

        public override void Interact(Unit unit)
        {
            // Open runs before Interacted, so the animation and sound play while _interacted is
            // still false.
            Open();
            Interacted(unit);
        }

        private void Open()
        {
            if (!_interacted)
            {
                AnimPlayer.SetActiveClip("open");
                AnimPlayer.remainOnFinishingSprite = true;
                this.audioSource.Play();
            }
        }

        public new void Update()
        {
            base.Update();
            AnimPlayer.Play();
            // Index 2 is the last of the three frames, and _objectsPlaced keeps placeObjects to
            // one call.
            if (AnimPlayer.index == 2 && !_objectsPlaced)
            {
                this.placeObjects();
                _objectsPlaced = true;
            }

        }
    }
}
