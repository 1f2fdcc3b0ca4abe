/*
 * Moves a fired projectile to a target node and applies the hit. FireOn rounds the owner-to-target
 * direction to one of eight steps and chooses and mirrors a sprite for that step. It then starts a
 * coroutine that slides the rigidbody toward the node at 10 units per second until the bolt is
 * within about 0.32 units. On arrival, if the target is not null, subscribers added through
 * AddMissileHitDelegate are told, the target loses 15 HP, and the bolt destroys itself either way.
 */
using System.Collections;
using Assets.Scripts.Map;
using UnityEngine;

namespace Assets.Scripts.Objects.Missile
{
    public class MagicBolt : MonoBehaviour
    {
        public delegate void MissileHitDelegate(GameObject target);

        protected MissileHitDelegate hitDelegates = null;

        protected Rigidbody2D rb2D;

        protected float inverseMoveTime;
        public bool Moving { get; internal set; }
        public bool FinishingMove { get; internal set; }
        /// <summary>
        /// MoveTime is read only in Awake to derive inverseMoveTime, so setting it later does not
        /// change the speed.
        /// </summary>
        public float MoveTime { get; set; }

        public virtual void Awake()
        {
            MoveTime = 0.1f;
            // With MoveTime at 0.1, inverseMoveTime is 10, which is the distance covered per
            // second.
            inverseMoveTime = 1f / MoveTime;
            rb2D = GetComponent<Rigidbody2D>();
            Moving = false;
            FinishingMove = true;
        }

        public void AddMissileHitDelegate(MissileHitDelegate subscriber)
        {
            hitDelegates += subscriber;
        }

        public void MissileHit(GameObject gameObject)
        {
            if (hitDelegates != null)
                hitDelegates(gameObject);
        }

        public virtual void FireOn(Node node, GameObject owner, Selectable target)
        {
            var dir = target.transform.position - owner.transform.position;
            dir.Normalize();
            // Rounding the unit vector snaps it to eight directions: (0.6, 0.8) becomes (1, 1) and
            // (0.92, 0.38) becomes (1, 0). A zero vector stays (0, 0), matches no case in
            // setSprite, and keeps the prefab's sprite.
            dir = new Vector2(Mathf.Round(dir.x), Mathf.Round(dir.y));
            setSprite(dir);
            // The bolt flies to the node passed in, not to the target's transform.
            StartCoroutine(FireMovement(node.Position, owner, target));
        }

        protected void setScaleX(int scaleX)
        {
            if (scaleX == -1)
                GetComponent<SpriteRenderer>().flipX = true;
            else
                GetComponent<SpriteRenderer>().flipX = false;
        }

        protected virtual IEnumerator FireMovement(Vector3 end, GameObject owner, Selectable target)
        {
            var sqrRemainingDistance = (transform.position - end).sqrMagnitude;
            {
                // 0.1 is a squared distance, so the loop ends once the bolt is within about 0.32
                // units.
                while (sqrRemainingDistance > .1)
                {
                    Moving = true;
                    // MoveTowards never overshoots the end; at 60 fps each step is at most 10/60,
                    // about 0.17 units.
                    var newPosition = Vector3.MoveTowards(rb2D.position, end, inverseMoveTime * Time.deltaTime);
                    rb2D.MovePosition(new Vector2(newPosition.x, newPosition.y));
                    sqrRemainingDistance = (transform.position - end).sqrMagnitude;
                    yield return null;
                }
            }
            if (target != null)
            {
                // Subscribers hear of the hit before the 15 HP loss is applied.
                MissileHit(target.gameObject);
                target.ChangeHp(-15);
            }
            Destroy(gameObject);
            Moving = false;
        }

        /// <summary>
        /// The fireball sheet is indexed 0 up, 1 diagonal up, 2 side, 3 diagonal down and 4 down.
        /// Left-facing cases reuse the right-facing sprites with flipX set.
        /// </summary>
        public void setSprite(Vector2 direction)
        {
            var bolt = Resources.LoadAll<Sprite>("Sprites/missiles/fireball");
            //up
            if (direction.y == 1 && direction.x == 0)
            {
                GetComponent<SpriteRenderer>().sprite = bolt[0];
                setScaleX(1);
            }
            //upright
            if (direction.y == 1 && direction.x == 1)
            {
                GetComponent<SpriteRenderer>().sprite = bolt[1];
                setScaleX(1);
            }
            //right
            if (direction.y == 0 && direction.x == 1)
            {
                GetComponent<SpriteRenderer>().sprite = bolt[2];
                setScaleX(1);
            }
            //downright
            if (direction.y == -1 && direction.x == 1)
            {
                GetComponent<SpriteRenderer>().sprite = bolt[3];
                setScaleX(1);
            }
            //left
            if (direction.y == 0 && direction.x == -1)
            {
                GetComponent<SpriteRenderer>().sprite = bolt[2];
                setScaleX(-1);
            }
            //upleft
            if (direction.y == 1 && direction.x == -1)
            {
                GetComponent<SpriteRenderer>().sprite = bolt[1];
                setScaleX(-1);
            }
            //downleft
            if (direction.y == -1 && direction.x == -1)
            {
                GetComponent<SpriteRenderer>().sprite = bolt[3];
                setScaleX(-1);
            }
            //down
            if (direction.y == -1 && direction.x == 0)
            {
                GetComponent<SpriteRenderer>().sprite = bolt[4];
                setScaleX(1);
            }
        }
    }
}
