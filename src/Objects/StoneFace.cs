/*
 * Shows the stone_face sprite picked by the public State field and reapplies it every Update;
 * values outside 0 to 2 leave the current sprite unchanged.
 */
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class StoneFace : Decoration
    {
        public int State;
        private Sprite[] _faceSprites;

        public void Awake()
        {
            base.Awake();
            Init();
        }

        public void Init()
        {
            _faceSprites = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/stone_face");
        }

        public void Update()
        {
            if ((State > -1) && (State < 3))
            {
                GetComponent<SpriteRenderer>().sprite = _faceSprites[State];
            }
        }
    }
}
