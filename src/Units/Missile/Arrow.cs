/*
 * An arrow projectile: a Missile that flies faster and shows a still sprite for its direction.
 * Missile.FireOn calls setSprite with the rounded direction to the target before the flight
 * starts.
 */
using Assets.Scripts.Map;
using UnityEngine;

namespace Assets.Scripts.Units.Missile
{
    public class Arrow : Missile
    {
        public void Awake()
        {
            base.Awake();
            // At 0.08 s per unit the speed is 12.5 units per second, against 10 for the Missile
            // default. It must be set after base.Awake, which writes the defaults.
            MoveTime = 0.08f;
            inverseMoveTime = 1 / MoveTime;
        }

        public override void setSprite(Vector2 direction)
        {
            // Each axis is -1, 0 or 1, because FireOn rounds the normalized direction. The sheet
            // holds up, up-right, right, down-right and down at indexes 0 to 4. Left-facing cases
            // reuse the right-facing sprite, mirrored by setScaleX(-1). A zero vector matches no
            // case and leaves the sprite unchanged.
            Sprite[] catSprites = Resources.LoadAll<Sprite>("Sprites/missiles/arrow");
            if (direction.y == 1 && direction.x == 0)
            {
                GetComponent<SpriteRenderer>().sprite = catSprites[0];
                setScaleX(1);
            }

            if (direction.y == 1 && direction.x == 1)
            {
                GetComponent<SpriteRenderer>().sprite = catSprites[1];
                setScaleX(1);
            }

            if (direction.y == 0 && direction.x == 1)
            {
                GetComponent<SpriteRenderer>().sprite = catSprites[2];
                setScaleX(1);
            }

            if (direction.y == -1 && direction.x == 1)
            {
                GetComponent<SpriteRenderer>().sprite = catSprites[3];
                setScaleX(1);
            }

            if (direction.y == 0 && direction.x == -1)
            {
                GetComponent<SpriteRenderer>().sprite = catSprites[2];
                setScaleX(-1);
            }

            if (direction.y == 1 && direction.x == -1)
            {
                GetComponent<SpriteRenderer>().sprite = catSprites[1];
                setScaleX(-1);
            }

            if (direction.y == -1 && direction.x == -1)
            {
                GetComponent<SpriteRenderer>().sprite = catSprites[3];
                setScaleX(-1);
            }

            if (direction.y == -1 && direction.x == 0)
            {
                GetComponent<SpriteRenderer>().sprite = catSprites[4];
                setScaleX(1);
            }
        }
    }
}
