/*
 * Peasant unit that gathers wood and gold, carrying at most 10 of each, and shows carrying walk
 * clips while it holds either resource. Chopping is split between startChopping and the Chop
 * coroutine. startChopping starts Chop once, faces the tree and sets the chopping state and
 * animation. Chop adds one wood per second until the load is full or the tree is gone, then idles
 * the unit and raises _choppingCompleted. A later startChopping call sees that flag, clears both
 * flags and returns true. Update plays the chop sound at animation frame 4. Mine moves 10 gold at
 * once.
 */
using System;
using System.Collections;
using Assets.Scripts.Actions.Unit.Human;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Animations;
using Assets.Scripts.Configuration.Units.Human;
using Assets.Scripts.Economy;
using Assets.Scripts.Tiles;
using Assets.Scripts.Utils;
using Assets.Scripts.Supplies;
using UnityEngine;
using Enums = Assets.Scripts.Enums;
using Tree = Assets.Scripts.Supplies.Tree;

namespace Assets.Scripts.Units.Human
{
    [SpriteConfigType(typeof(PeasantSprites), Enums.Race.Human)]
    public class Peasant : Unit
    {
        /// <summary>
        /// True from the moment Chop starts until its loop ends; it stops startChopping from
        /// starting a second coroutine.
        /// </summary>
        private bool _choppingInProgress;
        /// <summary>
        /// Raised by Chop when its tree still exists at the end, and cleared by the next
        /// startChopping call, which then returns true.
        /// </summary>
        private bool _choppingCompleted;
        /// <summary>
        /// Whether the animation was on frame 4 last frame, so the chop sound plays once each time
        /// that frame is reached.
        /// </summary>
        private bool _chopSoundPlayed;

        public AudioClip ChopClip;
        protected float ChopClipPitch = 1;
        /// <summary>
        /// Capacity per resource. Init fills only GOLD and WOOD, so HasReachedCapacity throws
        /// KeyNotFoundException for any other type.
        /// </summary>
        protected System.Collections.Generic.Dictionary<EResourceType, int> resourceCapacity = new System.Collections.Generic.Dictionary<EResourceType, int>();
        protected InGameResources resourceCarrying = new InGameResources();

        protected override void Init()
        {
            ChopClip = Resources.Load<AudioClip>("Sound/peasant/peasant-chop");
            
            resourceCapacity.Add(EResourceType.GOLD, 10);
            resourceCapacity.Add(EResourceType.WOOD, 10);
            
            MoveTime = 0.35f;
            // Cached reciprocal of the move time: 1 / 0.35 is about 2.86.
            InverseMoveTime = 1f / MoveTime;
            
            Width = 1;
            Height = 1;
            Power = 1;
            Icon.GetComponent<UnityEngine.UI.Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "peasant_icon");
        }
        
        protected override void DefineBehaviors()
        {
            base.DefineBehaviors();
            AddBehavior(Enums.Behavior.Chop, new ChopBehavior(gameObject));
            AddBehavior(Enums.Behavior.Mine, new MineBehavior(gameObject));
            AddBehavior(Enums.Behavior.Build, new BuildBehavior(gameObject));
        }

        public bool HasReachedCapacity(EResourceType resourceType)
        {
            // True once the load meets or passes capacity; 10 wood against a capacity of 10 is
            // full.
            return resourceCapacity[resourceType] <= resourceCarrying[resourceType];
        }

        public int GetResourceCarrying(EResourceType resourceType)
        {
            return resourceCarrying[resourceType];
        }

        public void AddResourceCarrying(EResourceType resourceType, int amount)
        {
            // No capacity check is made here, so callers can push the load past capacity.
            resourceCarrying[resourceType] += amount;
        }

        public void ResetResourceCarrying(EResourceType resourceType)
        {
            resourceCarrying[resourceType] = 0;
        }

        protected override void AddUIActions()
        {
            base.AddUIActions();
            AddUiAction<BuildTownHallAction>();
            AddUiAction<BuildBarracksAction>();
            AddUiAction<BuildLumberMillAction>();
        }
        
        public bool Mine(Mine mine)
        {
            // Adds a full 10 gold whatever the current load, ignores the capacity the mine
            // returns, and always reports success.
            AddResourceCarrying(EResourceType.GOLD, 10);
            mine.DecrementAndReturnCapacity(10u);
            return true;
        }
        
        protected override void SetMoveAnimation()
        {
            // Left-facing directions reuse the matching right-facing clips with the sprite
            // mirrored by SetScaleX(-1). Each direction picks a carrying clip when either resource
            // is held.
            switch (Direction)
            {
                case Enums.Directions.Up:
                    SetScaleX(1);
                    if (_isCarryingResources())
                    {
                        AnimPlayer.SetActiveClip("walkCarryUp");    
                    }
                    else
                    {
                        AnimPlayer.SetActiveClip("walkUp");
                    }
                    break;
                case Enums.Directions.UpRight:
                    SetScaleX(1);
                    if (_isCarryingResources())
                    {
                        AnimPlayer.SetActiveClip("walkCarryUpRight");
                    }
                    else
                    {
                        AnimPlayer.SetActiveClip("walkUpRight");
                    }
                    break;
                case Enums.Directions.Right:
                    SetScaleX(1);
                    if (_isCarryingResources())
                    {
                        AnimPlayer.SetActiveClip("walkCarryRight");
                    }
                    else
                    {
                        AnimPlayer.SetActiveClip("walkRight");
                    }
                    break;
                case Enums.Directions.DownRight:
                    SetScaleX(1);
                    if (_isCarryingResources())
                    {
                        AnimPlayer.SetActiveClip("walkCarryDownRight");
                    }
                    else
                    {
                        AnimPlayer.SetActiveClip("walkDownRight");
                    }
                    break;
                case Enums.Directions.Down:
                    SetScaleX(1);
                    if (_isCarryingResources())
                    {
                        AnimPlayer.SetActiveClip("walkCarryDown");
                    }
                    else
                    {
                        AnimPlayer.SetActiveClip("walkDown");
                    }
                    break;
                case Enums.Directions.DownLeft:
                    // DownLeft plays the DownRight clips mirrored.
                    SetScaleX(-1);
                    if (_isCarryingResources())
                    {
                        AnimPlayer.SetActiveClip("walkCarryDownRight");
                    }
                    else
                    {
                        AnimPlayer.SetActiveClip("walkDownRight");
                    }
                    break;
                case Enums.Directions.Left:
                    SetScaleX(-1);
                    if (_isCarryingResources())
                    {
                        AnimPlayer.SetActiveClip("walkCarryRight");
                    }
                    else
                    {
                        AnimPlayer.SetActiveClip("walkRight");
                    }
                    break;
                case Enums.Directions.UpLeft:
                    SetScaleX(-1);
                    if (_isCarryingResources())
                    {
                        AnimPlayer.SetActiveClip("walkCarryUpRight");
                    }
                    else
                    {
                        AnimPlayer.SetActiveClip("walkUpRight");
                    }
                    break;
            }
        }

        /// <summary>
        /// Same mirroring as SetMoveAnimation: Left, UpLeft and DownLeft play the right-facing chop
        /// clips flipped.
        /// </summary>
        protected void setChopAnimation()
        {
            switch (Direction)
            {
                case Enums.Directions.Up:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("chopUp");
                    break;
                case Enums.Directions.UpRight:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("chopUpRight");
                    break;
                case Enums.Directions.Right:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("chopRight");
                    break;
                case Enums.Directions.DownRight:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("chopDownRight");
                    break;
                case Enums.Directions.Down:
                    SetScaleX(1);
                    AnimPlayer.SetActiveClip("chopDown");
                    break;
                case Enums.Directions.DownLeft:
                    SetScaleX(-1);
                    AnimPlayer.SetActiveClip("chopDownRight");
                    break;
                case Enums.Directions.Left:
                    SetScaleX(-1);
                    AnimPlayer.SetActiveClip("chopRight");
                    break;
                case Enums.Directions.UpLeft:
                    SetScaleX(-1);
                    AnimPlayer.SetActiveClip("chopUpRight");
                    break;
            }
        }
        
        private bool _isCarryingResources()
        {
            // Any nonzero gold or wood switches the walk clips to their carrying versions.
            return GetResourceCarrying(EResourceType.GOLD) > 0 || GetResourceCarrying(EResourceType.WOOD) > 0;
        }

        public void Update()
        {
            base.Update();

            // Chop sound is tied to animation frame 4, so it plays in time with the axe swing, once
            // each time the swing reaches that frame.
            if (State == Enums.State.Chopping && ChopClip != null && AnimPlayer.index == 4 && !_chopSoundPlayed)
            {
                ImpactAudioSource.clip = ChopClip;
                ImpactAudioSource.pitch = ChopClipPitch;
                ImpactAudioSource.Play();
            }
            // Updated every frame, so leaving frame 4 re-arms the sound for the next swing.
            _chopSoundPlayed = AnimPlayer.index == 4;
        }

        public bool startChopping(Tree tree)
        {
            // A missing tree ends the chop at once: true is returned before any flag, state or
            // coroutine is touched.
            if (tree == null)
            {
                return true;
            }
            
            // A new coroutine starts only when none is running and no earlier completion is still
            // waiting to be reported.
            if (!_choppingInProgress && !_choppingCompleted)
            {
                StartCoroutine(Chop(tree));
            }

            Vector2 direction = (tree.transform.position - transform.position);
            direction.Normalize();
            // Rounding snaps the facing to one of eight directions. A direction of (0.8, 0.6)
            // rounds to (1, 1) and faces up-right, while (0.95, 0.3) rounds to (1, 0) and faces
            // right.
            SetDirectionFromVector(new Vector2(Mathf.Round(direction.x), Mathf.Round(direction.y)).normalized);
            SetState(Enums.State.Chopping);
            setChopAnimation();

            // Completion is reported once: both flags are cleared, so the next call starts a fresh
            // coroutine.
            if (_choppingCompleted)
            {
                _choppingCompleted = false;
                _choppingInProgress = false;
                
                return true;
            }

            return false;
        }

        protected IEnumerator Chop(Tree tree)
        {
            _choppingInProgress = true;
            _choppingCompleted = false;
            float delta = 0;

            // Runs once per frame. Unity's null check also ends the loop when the tree object has
            // been destroyed.
            while (!HasReachedCapacity(EResourceType.WOOD) && tree != null)
            {
                delta += Time.deltaTime;
                
                // One wood per whole second. Resetting delta to zero drops the leftover fraction,
                // so filling an empty load of 10 takes at least ten seconds.
                if (delta >= 1f)
                {
                    AddResourceCarrying(EResourceType.WOOD, 1);
                    // The capacity the tree returns is not used here.
                    tree.DecrementAndReturnCapacity(1);
                    delta = 0;
                } 

                yield return null;
            }

            // The chop clip is reset and the unit idled before the flags change, so startChopping
            // only sees completion after this point.
            AnimPlayer.ResetActiveClip();
            SetState(Enums.State.Idle);

            _choppingInProgress = false;
            // A lost tree has already been reported by startChopping's null check; a flag left set
            // for it would end the chop of the next tree at once.
            _choppingCompleted = tree != null;
        }
    }
}
