/*
 * The base for units that walk the map one node at a time and keep the A* pathfinding graph aware
 * of where they stand. Move starts SmoothMovement, which slides the rigidbody to the next node,
 * returns to Idle, lets the active behavior take its next step, and moves this unit's graph
 * penalty to the new node. Update picks the animation from the current state, Wait pauses in the
 * Waiting state, and Nudge pushes an idle unit aside when another unit needs its tile. Start
 * fetches the rigidbody and computes the speed, so it must run before Move.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Map;
using Assets.Scripts.Tiles;
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Units
{
    public abstract class MovingObject : Selectable
    {
        public Vector2 MoveDirection;

        public bool Waiting { get; internal set; }

        public float MoveTime { get; set; } = 0.3f;

        protected Rigidbody2D Rb2D;

        public Vector2 Destination;

        protected float InverseMoveTime;

        public string ReasonToStop;

        /// <summary>
        /// This is set for the length of a step, so that Move ignores calls while a step is still
        /// running.
        /// </summary>
        public bool CoroutineRunning;

        /// <summary>
        /// AddWalkableTiles fills this list in Start. Subclasses override that method to add more
        /// types.
        /// </summary>
        protected List<TileType> WalkableTiles = new List<TileType>();

        protected List<string> Messages = new List<string>();

        /// <summary>
        /// The region that last received this unit's penalty. It is cleared before a new region is
        /// marked, so only one region carries the penalty at a time.
        /// </summary>
        private Bounds _previousBounds;

        /// <summary>
        /// The number of seconds Wait keeps the unit in the Waiting state before it returns to
        /// Idle.
        /// </summary>
        public float WaitingTime = 0.5f;

        public void Awake()
        {
            base.Awake();
            gameObject.AddComponent<Seeker>();
        }

        public void Start()
        {
            base.Start();

            Rb2D = GetComponent<Rigidbody2D>();
            // 1 / 0.3 is about 3.33 units per second, so a one-tile step takes about 0.3 s, unless
            // Init set another MoveTime.
            InverseMoveTime = 1 / MoveTime;

            AddWalkableTiles();
            // Marks the starting node in the graph, so other paths avoid it from the start.
            UpdatePenalty();
        }

        protected override void DefineBehaviors()
        {
            // Behaviors are registered by key. Nudge later fetches the Move behavior with
            // GetBehavior.
            AddBehavior(Enums.Behavior.Move, new MoveBehavior(gameObject));
            AddBehavior(Enums.Behavior.Follow, new FollowBehavior(gameObject));
        }

        protected virtual void AddWalkableTiles()
        {
            WalkableTiles.Add(TileType.Dirt);
            WalkableTiles.Add(TileType.Stones);
            WalkableTiles.Add(TileType.Land);
        }

        public void Update()
        {
            base.Update();
            // Here Move only chooses the walk clip. The final else below plays it, since Move
            // matches none of the other branches.
            if (IsState(Enums.State.Move))
            {
                SetMoveAnimation();
            }
            if (IsState(Enums.State.Idle) || IsState(Enums.State.Waiting) || IsState(Enums.State.Deciding))
            {
                // Idle, Waiting and Deciding stop the running clip through
                // ResetActiveClipGracefully rather than playing it.
                if (AnimPlayer.activeClip != null)
                {
                    AnimPlayer.ResetActiveClipGracefully();
                }
            }
            else
            if (IsState(Enums.State.Attack) || IsState(Enums.State.Cast))
            {
                AnimPlayer.Play(false);
            }
            else if (IsState(Enums.State.Die))
            {
                // Once the player reports no active clip after the die clip, the object is
                // destroyed.
                AnimPlayer.SetActiveClip("die");
                AnimPlayer.Play(false);

                if (AnimPlayer.activeClip == null)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                AnimPlayer.Play();
            }
        }

        protected virtual void SetMoveAnimation()
        {
            // Down-left, left and up-left reuse the right-facing clips, mirrored by SetScaleX(-1).
            // Any other Direction value keeps the current clip.
            switch (Direction)
            {
                case Enums.Directions.Up:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("walkUp");
                    break;

                case Enums.Directions.UpRight:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("walkUpRight");
                    break;

                case Enums.Directions.Right:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("walkRight");
                    break;

                case Enums.Directions.DownRight:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("walkDownRight");
                    break;

                case Enums.Directions.Down:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("walkDown");
                    break;

                case Enums.Directions.DownLeft:
                    SetScaleX(-1);
                    AnimPlayer.SetActiveClip("walkDownRight");
                    break;

                case Enums.Directions.Left:
                    SetScaleX(-1);
                    AnimPlayer.SetActiveClip("walkRight");
                    break;

                case Enums.Directions.UpLeft:
                    SetScaleX(-1);
                    AnimPlayer.SetActiveClip("walkUpRight");
                    break;
            }
        }

        public bool isTileTypeWalkable(TileType type)
        {
           return true;
        }

        public override void Die()
        {
            base.Die();
            // Zero-penalty updates are how this class undoes UpdatePenalty. One runs over the last
            // marked region and one over the collider's bounds, so a dying unit no longer pushes
            // paths away.
            GraphUpdateObject guo = new GraphUpdateObject(_previousBounds);
            guo.bounds = _previousBounds;
            guo.addPenalty = 0;
            AstarPath.active.UpdateGraphs(guo);
            GraphUpdateObject guoc = new GraphUpdateObject(GetComponent<BoxCollider2D>().bounds);
            guoc.addPenalty = 0;
            AstarPath.active.UpdateGraphs(guoc);
            _previousBounds = GetComponent<BoxCollider2D>().bounds;
        }

        public void Wait()
        {
            SetState(Enums.State.Waiting);
            StartCoroutine(WaitMovement());
        }

        protected IEnumerator WaitMovement()
        {
            float waitingFor = 0f;
            // Frame time is added up each frame. With the default 0.5 s at 60 frames per second,
            // this is about 30 frames.
            while (waitingFor < WaitingTime)
            {
                waitingFor += Time.deltaTime;
                yield return null;
            }
            SetState(Enums.State.Idle);
        }

        public void Move(int xDir, int yDir)
        {
            // Skip movement when not Idle
            if (!IsState(Enums.State.Idle))
                return;

            // Skip Movement when there is already a movement going on
            if (CoroutineRunning)
                return;

            // A step goes one node from the current one. Move(1, 1) targets the diagonal neighbor
            // about 1.41 units away, which at 3.33 units per second takes roughly 0.42 s.
            Vector2 pos = GetNode().Position;
            Vector2 end = pos + new Vector2(xDir, yDir);

            SetDirectionFromVector((end - pos).normalized);
            StartCoroutine(SmoothMovement(end));
        }

        protected IEnumerator SmoothMovement(Vector3 end)
        {
            CoroutineRunning = true;

            float sqrRemainingDistance = (transform.position - end).sqrMagnitude;

            // Arrival must be exact. MoveTowards returns the end point itself on the final step,
            // which brings the distance to zero.
            while (sqrRemainingDistance > float.Epsilon)
            {
                // While the unit is stunned, the loop keeps yielding without moving. The step
                // resumes when the stun ends, and CoroutineRunning stays true the whole time.
                if (!IsState(Enums.State.Stunned))
                {
                    SetState(Enums.State.Move);
                    Vector3 newPosition = Vector3.MoveTowards(Rb2D.position, end, InverseMoveTime * Time.deltaTime);

                    Rb2D.MovePosition(new Vector2(newPosition.x, newPosition.y));

                    sqrRemainingDistance = (transform.position - end).sqrMagnitude;
                }

                yield return null;
            }

            // Idle and the cleared flag come before UpdateActiveBehavior, because Move refuses to
            // start a new step unless both hold.
            SetState(Enums.State.Idle);
            CoroutineRunning = false;
            UpdateActiveBehavior();
            UpdatePenalty();
        }

        public void UpdatePenalty()
        {
            // Clears the old region, then gives a 0.9 by 0.9 box centered on the current node a
            // penalty of 15000, so other units' paths prefer to go around this one.
            GraphUpdateObject guoOld = new GraphUpdateObject(_previousBounds);
            guoOld.addPenalty = 0;
            AstarPath.active.UpdateGraphs(guoOld);
            GraphUpdateObject guo = new GraphUpdateObject(new Bounds(GetNode().Position, new Vector3(0.9f, 0.9f, 0)));
            guo.addPenalty = 15000;
            _previousBounds = new Bounds(GetNode().Position, new Vector3(0.9f, 0.9f, 0));
            AstarPath.active.UpdateGraphs(guo);
        }

        public void Nudge(MovingObject source)
        {
            // Only a unit with no active behavior gets pushed. This also stops nudges from
            // bouncing back, because a pushed unit activates its own Move before it nudges a
            // blocker.
            if (GetActiveBehavior() != null)
                return;

            Vector3 direction = GetNode().Position - source.GetNode().Position;
            direction.Normalize();

            List<Vector3> directions = new List<Vector3>();
            // Candidates are tried in order. The list mixes the push direction with its clockwise
            // and its counter-clockwise perpendicular, and each candidate is rounded to a one-tile
            // offset.
            directions.Add(direction + new Vector3(direction.y, -direction.x, 0f));
            directions.Add(direction + new Vector3(-direction.y, direction.x, 0f));
            directions.Add(new Vector3(direction.y, -direction.x, 0f));
            directions.Add(new Vector3(-direction.y, direction.x, 0f));
            // When pushed from the left, the direction is (1, 0), and the candidates are (1, -1),
            // (1, 1), (0, -1), (0, 1), (1, 0), (-1, -1) and (-1, 1). None of them points straight
            // back at the source.
            directions.Add(direction);
            directions.Add(-direction + new Vector3(direction.y, -direction.x, 0f));
            directions.Add(-direction + new Vector3(-direction.y, direction.x, 0f));

            MovingObject blockingObject = null;

            foreach (Vector3 dir in directions)
            {
                // A diagonal push of (0.71, 0.71) makes the first candidate (1.41, 0), which
                // rounds to (1, 0). The first walkable candidate wins.
                Vector3 roundedDir = new Vector3(Mathf.RoundToInt(dir.x), Mathf.RoundToInt(dir.y), 0f);
                Node newTarget = Map.Map.Instance.GetNodeFromVector(GetNode().Position + roundedDir);
                if (newTarget.IsWalkable())
                {
                    MoveBehavior newMove = GetBehavior(Enums.Behavior.Move) as MoveBehavior;
                    newMove.SetDestinationNode(newTarget);
                    ActivateBehavior(newMove);
                    return;
                }
                // The first occupied candidate that holds a MovingObject is kept as a fallback.
                if (newTarget.GameEntity != null && newTarget.GameEntity.GetComponent<MovingObject>() != null && blockingObject == null)
                {
                    blockingObject = newTarget.GameEntity.GetComponent<MovingObject>();
                }
            }
            if (blockingObject == null) return;
            // If no tile is free, this unit heads for the blocker's node and passes the nudge on,
            // which can chain through a line of units.
            MoveBehavior blockingMove = GetBehavior(Enums.Behavior.Move) as MoveBehavior;
            blockingMove.SetDestinationNode(blockingObject.GetNode());
            ActivateBehavior(blockingMove);
            blockingObject.Nudge(this);
        }
    }
}
