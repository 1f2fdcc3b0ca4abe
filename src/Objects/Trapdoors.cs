using System.Collections.Generic;
using Assets.Scripts.Animations;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class Trapdoors : Interactive
    {
        /// <summary>
        /// GameObjects to spawn once the trapdoors are open
        /// </summary>
        public List<GameObject> gameObjects;
        private bool _objectsPlaced = false;

        public void Awake()
        {
            base.Awake();

            // Only sprites 2 to 4 of the sheet are used, so it must hold at least five.
            Sprite[] spriteBundle = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/trapdoor");
            Clip open = new Clip("open");
            open.CreateFrame(spriteBundle[2], 0.1f);
            open.CreateFrame(spriteBundle[3], 0.1f);
            open.CreateFrame(spriteBundle[4], 0.1f);
            AnimPlayer.AddClip(open);

            audioSource.clip = Resources.Load<AudioClip>("Sound/items/chest-open");
        }

        public override void Interact(Unit unit)
        {
            Open();
            Interacted(unit);
        }

        private void Open()
        {
            if (!_interacted)
            {
                AnimPlayer.SetActiveClip("open");
                // The trapdoors stay drawn open after the clip ends instead of snapping back to
                // the first frame.
                AnimPlayer.remainOnFinishingSprite = true;
                audioSource.Play();
            }
        }

        public void Update()
        {
            base.Update();

            // False plays the clip once without looping.
            AnimPlayer.Play(false);

            // Spawn once
            // Note: 
            //      This could be used to spawn pickups, instead of enemies too :)
            if (
                AnimPlayer.index == 2 &&   // We're done
                !this._objectsPlaced        // Not done before
            )
            {
                // Setting the flag here means the objects spawn only once.
                _objectsPlaced = true; // No need to recheck anymore
                
                // Spawn GameObjects over the map
                foreach (var g in gameObjects)
                {
                    // The free node is searched again for every object, after the previous one has
                    // been placed.
                    Map.Node newNode = Map.Map.Instance.FindClosestFreeNode(this.GetNode(), 3);
                    Map.Map.Instance.PlaceObject(Instantiate(g), newNode);
                }
            }
        }
    }
}
