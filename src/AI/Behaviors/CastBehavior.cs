/*
 * Moves a caster into range of a target and casts one spell on it. Each Update first forwards the
 * frame to the current command, then checks in order: target gone, caster busy, out of range while
 * idle (start a walk), target moved during the walk, in range during the walk (stop), in range
 * while idle (cast). Walking and casting are both commands, and the behaviour finishes once a
 * command named "cast" completes.
 */
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Map;
using Assets.Scripts.Spells;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI.Behaviors
{
    public class CastBehavior : ABehavior
    {
        /// <summary>
        /// The caster, fixed at construction; the target and spell come from the setters and must
        /// be set before the first Update.
        /// </summary>
        private readonly Selectable _attacking;
        private Selectable _attacked;
        private Spell _spell;
        private Node _movingToNode;

        public CastBehavior(GameObject parentGameObject) : base(parentGameObject)
        {
            Type = Enums.Behavior.Cast;
            _attacking = parentGameObject.GetComponent<Selectable>();
        }

        public void SetAttackedGameObject(GameObject attackedGameObject)
        {
            _attacked = attackedGameObject.GetComponent<Selectable>();
        }

        public void SetSpell(GameObject spell)
        {
            _spell = spell.GetComponent<Spell>();
        }

        public override void Update()
        {
            UpdateCommand();

            // If no attacked gameObject, deactivate behavior (target died)
            if (_attacked == null || _attacked.HitPoints <= 0)
            {
                Deactivate();
                return;
            }

            // State busy: attack attack or attack die
            if (_attacking.IsState(Enums.State.Attack) || _attacking.IsState(Enums.State.Die) || _attacking.IsState(Enums.State.Deciding) || _attacking.IsState(Enums.State.Waiting) || _attacking.IsState(Enums.State.Cast))
            {
                return;
            }

            //Move if not close enough to the target.
            if (!HasCommand() && _attacking.IsState(Enums.State.Idle) && _spell.GetRange() <= Vector3.Distance(_attacked.GetNode().Position, _attacking.GetNode().Position))
            {
                // Out of range counts from the range upward: with range 3, a node distance of
                // exactly 3 starts a walk and 2.9 does not. The walk ends at a free node near the
                // target, searched from the caster's node.
                Node node = Map.Map.Instance.FindClosestFreeNodeFrom(_attacked.GetNode(), 3,
                                                 _attacking.GetNode());
                // The target's node the move heads for.
                _movingToNode = _attacked.GetNode();
                SetCommand(new MoveCommand(ParentGameObject, this, node));
                return;
            }

            // Calculate a new node as soon as the target's position changes
            if (_attacking.IsState(Enums.State.Move) || _attacking.IsState(Enums.State.Deciding) || _attacking.IsState(Enums.State.Waiting))
            {
                // Compares node references: a target that stepped onto another node finishes the
                // walk, and the next idle frame starts a fresh one toward its new node.
                if (_movingToNode != _attacked.GetNode() && GetCommand() is MoveCommand)
                {
                    GetCommand().Finish();
                }
            }

            if (_attacking.IsState(Enums.State.Move) || _attacking.IsState(Enums.State.Deciding) || _attacking.IsState(Enums.State.Waiting))
            {
                //Stop moving when in reach and have commmand
                if (_spell.GetRange() > Vector3.Distance(_attacked.GetNode().Position, _attacking.GetNode().Position))
                {
                    if (GetCommand() is MoveCommand)
                    {
                        GetCommand().Finish();
                    }
                }
            }

            // Attack when in reach and stopped with no command.
            if (_attacking.IsState(Enums.State.Idle) && !_attacked.IsState(Enums.State.Die) && !HasCommand())
            {
                // The cast check uses transform positions while the earlier range checks use node
                // positions, so a caster between nodes is measured where it actually stands.
                if (_spell.GetRange() > Vector3.Distance(_attacked.transform.position, _attacking.transform.position))
                {
                    SetCommand(new CastCommand(_attacking.gameObject, this, _attacked.gameObject, _spell));
                }
            }
        }

        public override void CommandFinished(ACommand command)
        {
            // Only a finished cast ends the behaviour; a finished walk leaves it running so the
            // idle checks can walk again or cast.
            if (command.GetName() == "cast")
            {
                Finish();
            }
            base.CommandFinished(command);
        }
    }
}
