/*
 * Keeps a unit walking after another selectable. The leader's node is sampled into the last-node
 * field only while the follower is idle; a change finishes any command, and whenever no command
 * runs and the follower is over 1.5 from that node a new move is issued. SetFollowing must be
 * called before the first Update.
 */
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI.Behaviors
{
    public class FollowBehavior : ABehavior
    {
        private readonly MovingObject _movable;

        private Selectable _following;

        private Node _lastNode;

        private int _step;

        public FollowBehavior(GameObject parentGameObject) : base(parentGameObject)
        {
            Type = Enums.Behavior.Follow;
            _movable = parentGameObject.GetComponent<MovingObject>();
        }

        public void SetFollowing(GameObject following)
        {
            ResetCommand();
            _following = following.GetComponent<Selectable>();
            _lastNode = _following.GetNode();
        }

        public override void Update()
        {
            // A walk in progress is not interrupted; the leader's new node is taken once the
            // follower stops.
            if (_movable.IsState(Enums.State.Idle))
            {
                if (_lastNode.Position != _following.GetNode().Position)
                {
                    _lastNode = _following.GetNode();
                    if (HasCommand())
                    {
                        GetCommand().Finish();
                    }
                }
            }
            // The 1.5 limit lets the follower stop on a neighbouring node, e.g. one unit straight
            // or about 1.41 diagonally when nodes are one unit apart.
            if (!HasCommand() && Vector3.Distance(_movable.GetNode().Position, _lastNode.Position) > 1.5f)
            {
                SetCommand(new MoveCommand(_movable.gameObject, this, _lastNode));
            }

            UpdateCommand();
        }

        protected override void BehaviorStart()
        {
            ResetCommand();
        }

        protected override void BehaviorEnd()
        {
            ResetCommand();
        }
    }
}
