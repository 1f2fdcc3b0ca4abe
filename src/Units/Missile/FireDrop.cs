/*
 * A falling fire drop that lands at a fixed offset, shatters, and hurts whatever stands there.
 * Awake sets the falling sprite and prepares a shatter clip. Fire starts the flight coroutine,
 * which on arrival sets played and activates the clip. Update then waits for the clip to end
 * before it destroys the drop and deals damage. Until Fire is called, Update only ticks an empty
 * player.
 */
using Assets.Scripts.Animations;
using Assets.Scripts.Map;
using Pathfinding;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Units.Missile
{
    public class FireDrop : MonoBehaviour
    {
        private Rigidbody2D rb2D;
        private AnimationPlayer animPlayer;
        /// <summary>
        /// The speed is 10 units per second. The fixed offset (1, -2) is about 2.24 units long, so
        /// the fall takes roughly 0.22 s.
        /// </summary>
        private float inverseMoveTime = 10f;
        private bool played = false;

        public void Awake()
        {
            rb2D = GetComponent<Rigidbody2D>();
            animPlayer = new AnimationPlayer(gameObject);

            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/missiles/fire-rain");

            GetComponent<SpriteRenderer>().sprite = sprites[0];

            // Three frames of 0.04 s, 0.12 s in all. The clip is only activated once the drop
            // lands.
            Clip shatterClip = new Clip("shatter");
            shatterClip.CreateFrame(sprites[1], 0.04f);
            shatterClip.CreateFrame(sprites[2], 0.04f);
            shatterClip.CreateFrame(sprites[3], 0.04f);

            animPlayer.AddClip(shatterClip);
        }

        public void Fire()
        {
            StartCoroutine(FireMovement(transform.position + new Vector3(1.0f, -2.0f, 0)));
        }

        public void Update()
        {
            animPlayer.Play(false);
            // The played flag keeps the empty player before landing from counting as a finished
            // shatter.
            if (played && animPlayer.activeClip == null)
            {
                Destroy(gameObject);
                // A ray with a zero direction reports a collider at the drop's position. Destroy
                // is deferred to the end of the frame, so this code still runs, and only a
                // Selectable loses 1 hp.
                RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.zero, 0.5f);
                if (hit && hit.transform.gameObject.GetComponent<Selectable>() != null)
                {
                    hit.transform.gameObject.GetComponent<Selectable>().ChangeHp(-1);
                }
            }
        }
        protected IEnumerator FireMovement(Vector3 end)
        {

            float sqrRemainingDistance = (transform.position - end).sqrMagnitude;

            // The loop stops within about 0.32 units of the end point (the square root of 0.1),
            // not exactly on it.
            while (sqrRemainingDistance > 0.1)
            {
                Vector3 newPosition = Vector3.MoveTowards(rb2D.position, end, inverseMoveTime * Time.deltaTime);

                rb2D.MovePosition(new Vector2(newPosition.x, newPosition.y));

                sqrRemainingDistance = (transform.position - end).sqrMagnitude;

                yield return null;
            }

            played = true;
            animPlayer.SetActiveClip("shatter");
        }
    }
}
