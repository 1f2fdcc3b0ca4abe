/*
 * Shows one of three banner sprites, one per State, loaded in order from one sprite sheet. Awake
 * runs the base setup and then Init, which starts the banner in Neutral, and SetState swaps the
 * sprite.
 */
namespace Assets.Scripts.Objects
{
    using Assets.Scripts.Animations;
    using Assets.Scripts.Units;

    using UnityEngine;

    using System.Collections.Generic;

    public class Banner : Decoration
    {
        public string Room;
        public Dictionary<State, Sprite> stateSprites = new Dictionary<State,Sprite>();
        public State State;
        
        public new void Awake() 
        {
            base.Awake();
            this.Init();
        }

        public void Init()
        {
            var sprites = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/banner");
            // Dictionary.Add throws on an existing key, so Init may run only once per banner.
            stateSprites.Add(State.Neutral, sprites[0]);
            stateSprites.Add(State.Friendly, sprites[1]);
            stateSprites.Add(State.Enemy, sprites[2]);
            SetState(State.Neutral);
        }

        public void SetState(State state)
        {
            this.State = state;
            GetComponent<SpriteRenderer>().sprite = stateSprites[this.State];
        }
    }
}
