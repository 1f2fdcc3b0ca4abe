/*
 * A base projectile that flies from its spawn point to a map node and then makes its owner damage
 * the target. FireOn rounds the direction to the target, lets the subclass choose a look through
 * setSprite, and starts FireMovement. Subclasses change MoveTime in their own Awake after calling
 * this one.
 */
using Assets.Scripts.Map;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Units.Missile
{
    public class Missile : MonoBehaviour
    {
        public bool Moving { get; internal set; }

        public bool FinishingMove { get; internal set; }

        public float MoveTime { get; set; }

        protected Rigidbody2D rb2D;

        /// <summary>
        /// This is the speed in units per second, the reciprocal of MoveTime. It must be recomputed
        /// whenever MoveTime changes.
        /// </summary>
        protected float inverseMoveTime;

        public virtual void Awake()
        {
            MoveTime = 0.1f;
            inverseMoveTime = 1 / MoveTime;

            rb2D = GetComponent<Rigidbody2D>();
            Moving = false;
            FinishingMove = true;
        }

        public virtual void FireOn(Node node, Unit owner, Selectable target)
        {
            Vector3 direction = target.transform.position - owner.transform.position;
            direction.Normalize();
            // Rounding gives each axis -1, 0 or 1. For example, (0.8, 0.6) becomes (1, 1) and
            // (0.92, 0.38) becomes (1, 0).
            direction = new Vector2(Mathf.Round(direction.x), Mathf.Round(direction.y));
            setSprite(direction);
            StartCoroutine(FireMovement(node.Position, owner, target));
        }

        protected void setScaleX(int scaleX)
        {
            // A value of -1 mirrors the sprite horizontally. Every other value clears the mirror.
            if (scaleX == -1)
            {
                GetComponent<SpriteRenderer>().flipX = true;
            }
            else
            {
                GetComponent<SpriteRenderer>().flipX = false;
            }
        }

        public virtual void setSprite(Vector2 direciton)
        {
        }

        protected virtual IEnumerator FireMovement(Vector3 end, Unit owner, Selectable target)
        {
            float sqrRemainingDistance = (transform.position - end).sqrMagnitude;

            // Moving is only set inside the loop, so a missile spawned within about 0.32 units of
            // the node never reports Moving.
            while (sqrRemainingDistance > 0.1)
            {
                Moving = true;
                Vector3 newPosition = Vector3.MoveTowards(rb2D.position, end, inverseMoveTime * Time.deltaTime);

                rb2D.MovePosition(new Vector2(newPosition.x, newPosition.y));

                sqrRemainingDistance = (transform.position - end).sqrMagnitude;

                yield return null;
            }
            // Unity's null check also catches a target destroyed during the flight. The missile is
            // removed either way.
            if (target != null)
            {
                owner.DoDamage(target);
            }

            Destroy(gameObject);
            Moving = false;
        }
    }
}
