/*
 * A moving wall that, once opened, works through a queue of position offsets one step at a time.
 * Update starts each step by moving the object's map cell with MoveObject and then launching
 * SmoothMovement. SmoothMovement slides the rigidbody and then updates the A* graph over both the
 * new and the previous bounds. _coroutineRunning keeps steps from overlapping, and _startMovement
 * stays set, so the whole queue runs to its end.
 */
namespace Assets.Scripts.Objects
{
    using Pathfinding;

    using Assets.Scripts.Units;

    using UnityEngine;

    using System.Collections;
    using System.Collections.Generic;

    public class HiddenDoors : Interactive
    {
        private bool _coroutineRunning = false;
        private bool _startMovement = false;
        private Bounds _previousBounds;
        private Queue<Vector3> movementQueue = new Queue<Vector3>();
        public List<Vector3> Movements = new List<Vector3>();
        
        public new void Awake()
        {
            base.Awake();
            _coroutineRunning = false;
            _startMovement = false;
            audioSource.clip = Resources.Load<AudioClip>("Sound/environment/wall-move");
            _previousBounds = GetComponent<BoxCollider2D>().bounds;

            // Offsets set in the inspector are queued in order during Awake.
            foreach (Vector3 movement in Movements)
            {
                AddMovement(movement);
            }
        }

        public override void Interact(Unit unit)
        {
            Open();
            Interacted(unit);
        }

        public void AddMovement(Vector3 movement)
        {
            movementQueue.Enqueue(movement);
        }

        public void Open()
        {
            _startMovement = true;
        }

        public void Close(Queue<Vector3> queue)
        {
            // Close takes the caller's queue object itself, so the steps are dequeued from that
            // queue.
            movementQueue = queue;
            _startMovement = true;
        }

        public new void Update()
        {
            base.Update();
            if (!_coroutineRunning && _startMovement && movementQueue.Count > 0)
            {
                this.audioSource.Play();
                Vector3 newPosition = transform.position + movementQueue.Dequeue();
                // The map cell moves at the start of the step, before the slide. MoveObject
                // updates Node, so the next step starts from the new cell.
                Map.Map.Instance.MoveObject(gameObject, Node, Map.Map.Instance.GetNodeFromVector(newPosition));
                StartCoroutine(SmoothMovement(newPosition));
            }
        }

        protected IEnumerator SmoothMovement(Vector3 end)
        {
            var Rb2D = GetComponent<Rigidbody2D>();
            _coroutineRunning = true;
            var sqrRemainingDistance = (transform.position - end).sqrMagnitude;

            while (sqrRemainingDistance > float.Epsilon)
            {
                // At 0.5 units per second a one-cell step takes about 2 seconds. MovePosition
                // takes effect in the physics step, so the loop waits frame by frame until the
                // transform reaches end.
                Vector3 newPostion = Vector3.MoveTowards(Rb2D.position, end, 0.5f * Time.deltaTime);
                Rb2D.MovePosition(new Vector2(newPostion.x, newPostion.y));
                sqrRemainingDistance = (transform.position - end).sqrMagnitude;

                yield return null;
            }

            //Update doors
            Pathfinding.GraphUpdateObject GUO = new Pathfinding.GraphUpdateObject(GetComponent<BoxCollider2D>().bounds);
            AstarPath.active.UpdateGraphs(GUO);
            GUO = new Pathfinding.GraphUpdateObject(_previousBounds);
            // Both the old and the new area are updated, and the new bounds become the previous
            // ones for the next step.
            AstarPath.active.UpdateGraphs(GUO);

            _previousBounds = GetComponent<BoxCollider2D>().bounds;

            _coroutineRunning = false;
        }

        /// <summary>
        /// Recalculates the sorting order of SpriteRenderer, based on position.
        /// </summary>
        public override void RecalculateSortingOrder()
        {
            if (SpriteRenderer == null)
            {
                SpriteRenderer = GetComponent<SpriteRenderer>();
            }

            if (SpriteRenderer != null)
            {
                // A lower y gives a higher order and so draws in front: at (3.5, 7.5) the order is
                // -750 + 3 - 2 = -749.
                SpriteRenderer.sortingOrder = (int)(-transform.position.y * 100) + (int)transform.position.x - 2;
            }
        }

        /// <summary>
        /// These empty overrides make hovering over this object do nothing.
        /// </summary>
        public override void EnterHover()
        {
        }

        public override void ExitHover()
        {
        }
    }
}
