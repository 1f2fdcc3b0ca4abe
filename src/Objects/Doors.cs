/*
 * A door that opens on interaction by swapping its sprite, playing a sound, disabling its collider
 * and updating the A* graph over its area. Close reverses these steps, takes its cell back and
 * blocks it again. A door with Opened set in the inspector starts open.
 */
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class Doors : Interactive
    {
        public bool Opened = false;
        public bool Vertical = false;
        public bool CanBeOpened = true;
        private Sprite open;
        private Sprite close;

        public new void Awake()
        {
            base.Awake();

            audioSource.clip = Resources.Load<AudioClip>("Sound/environment/wooden-door-open");

            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/wooden_door");
            close = sprites[0];
            open = sprites[1];

            if (Opened)
            {
                _setOpenedSprite();
                _updateCollider();
            }
        }

        public override void Interact(Unit unit)
        {
            // BeforeInteracted runs on every interaction, but Interacted runs only when the door
            // actually opens.
            BeforeInteracted(unit);

            if (!Opened && CanBeOpened)
            {
                Open();
                Interacted(unit);
            }
        }

        public void Open()
        {
            if (Opened)
            {
                return;
            }

            // Open also needs _interacted to be false and CanBeOpened to be true, so after Close
            // the door reopens only when both hold.
            if (!_interacted && CanBeOpened)
            {
                this.audioSource.Play();
                _setOpenedSprite();
                _updateCollider();

                Opened = true;
            }
        }

        public void Close()
        {
            if (Opened)
            {
                _setClosedSprite();
                // The door takes its cell back (a unit walking through cleared it) and blocks it.
                GetComponent<BoxCollider2D>().enabled = true;
                // The A* graph is updated over the door's bounds after the collider is enabled
                // again.
                AstarPath.active.UpdateGraphs(new Pathfinding.GraphUpdateObject(GetComponent<BoxCollider2D>().bounds));
                PlaceObject();
                Blocking = true;
                Opened = false;
            }
        }

        private void _setClosedSprite()
        {
            GetComponent<SpriteRenderer>().sprite = close;
        }

        private void _setOpenedSprite()
        {
            GetComponent<SpriteRenderer>().sprite = open;
        }

        private void _updateCollider()
        {
            if (GetComponent<BoxCollider2D>() != null && AstarPath.active != null)

            {
                // The bounds are read before the collider is disabled.
                Pathfinding.GraphUpdateObject colliderUpdate = new Pathfinding.GraphUpdateObject(GetComponent<BoxCollider2D>().bounds);
                GetComponent<BoxCollider2D>().enabled = false;
                AstarPath.active.UpdateGraphs(colliderUpdate);
            }

            // Blocking is cleared even without a collider or an active pathfinder.
            Blocking = false;
        }
    }
}
